/*
 * Provides the base for web applets: a list of components built by reflection from class names,
 * and an abstract VisualApplet that runs a fixed open sequence and keeps per-applet state in a
 * dictionary. Subclasses supply InitView and DefaultSaveRule and may override the setup, load and
 * cleanup hooks. Open chains the hooks with Result addition, so the first error's severity carries
 * through and the messages of the steps that ran are joined.
 */
using System;
using System.Collections.Generic;

using Welririx.Core;

namespace Welririx.UI.Web
{
    /// <summary>
    /// PageValidationMode
    /// </summary>
    public enum PageValidationMode
    {
        CLIENT_AND_SERVER
    }

    /// <summary>
    /// The components of an applet, each made from its moniker, the full name of its class in this
    /// assembly, and kept under its component id.
    /// </summary>
    public class ComponentList
    {
        private readonly Dictionary<string, object> m_Components = new Dictionary<string, object>();

        public void Add(string moniker, string componentId)
        {
            // Only types in this assembly are found, and an unknown moniker is skipped without
            // error. CreateInstance throws for a type with no public parameterless constructor. A
            // repeated component id replaces the earlier component.
            Type type = typeof(ComponentList).Assembly.GetType(moniker);
            if (type != null)
            {
                m_Components[componentId] = Activator.CreateInstance(type);
            }
        }

        public object GetByID(string componentId)
        {
            object component;
            // An unknown id leaves component null, and that null is returned.
            m_Components.TryGetValue(componentId, out component);
            return component;
        }
    }

    /// <summary>
    /// An applet with a view page: Open sets it up and loads it for its user, Close clears its state.
    /// </summary>
    public abstract class VisualApplet
    {
        private readonly Dictionary<string, object> m_State = new Dictionary<string, object>();

        protected string PagePath
        {
            get { return "~"; }
        }

        protected abstract string PageUrl { get; }

        public User CurrentUser { get; set; }

        public ComponentList CompList { get; } = new ComponentList();

        protected PageValidationMode PageValidationMode { get; set; }

        public bool IsClean { get; set; }

        public string ViewPage { get; private set; }

        public string ViewTabTitle { get; private set; }

        public Result Open()
        {
            Result result = SetDefaultValues();
            if (result.IsSuccess)
            {
                result += InitView();
            }
            // InitialLoad is skipped when InitView set no page, so an applet that shows nothing
            // loads nothing and still opens successfully.
            if (result.IsSuccess && ViewPage != null)
            {
                result += InitialLoad();
            }
            return result;
        }

        public void Close()
        {
            // The base hook does nothing, so ViewPage, IsClean and the state dictionary stay as
            // they are unless a subclass clears them.
            CleanUpStateSettings();
        }

        public abstract Result InitView();

        public abstract Result DefaultSaveRule();

        protected virtual Result SetDefaultValues()
        {
            return Result.Success;
        }

        protected virtual Result InitialLoad()
        {
            return Result.Success;
        }

        protected virtual void CleanUpStateSettings()
        {
        }

        protected Result SetViewPage(string page)
        {
            ViewPage = page;
            return Result.Success;
        }

        protected Result SetViewTabTitle(string title)
        {
            ViewTabTitle = title;
            return Result.Success;
        }

        protected void SaveStateValue(string key, object value)
        {
            m_State[key] = value;
        }

        protected object GetStateValue(string key)
        {
            object value;
            // A missing key yields String.Empty rather than null.
            return m_State.TryGetValue(key, out value) ? value : String.Empty;
        }

        protected void ClearStateValue(string key)
        {
            m_State.Remove(key);
        }
    }
}
