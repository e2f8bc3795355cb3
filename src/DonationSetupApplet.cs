/*
 * Runs a page applet for the single donation setup component. SetDefaultValues registers the
 * component under an id. InitialLoad fetches the setup and stores a state flag saying whether a
 * record already exists. DefaultSaveRule reads that flag to choose Update or Add, and
 * CleanUpStateSettings drops the flag. Errors are added onto the returned Result rather than
 * thrown, so callers check IsSuccess.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.Billing
{
    /// <summary>
    /// DonationSetupApplet
    /// </summary>    
    public class DonationSetupApplet : VisualApplet
    {       
        //
		// Moniker List
        //
        private const string m_sProductFamily = "Billing";
        /// <summary>
        /// The moniker and the component id below are paired when the component is registered;
        /// every later lookup goes through the id.
        /// </summary>
        private const string m_Moniker_DonationSetup = "Welririx.Billing.DonationSetup";

        //
		// ComponentId List
        //
        private const string m_CompId_DonationSetup = "DonationSetup";

        //
        // Component State Keys
        //
        private const string m_Modify = "ToModify";

        //
        // AccessId List
        //
        private const int m_AccId_DonationSetup = 35706;
        private const int m_AccId_DonationSetup_View = 35705;

        /// <summary>
        /// Each code is attached to a Result raised by this applet: 0 when the component is missing
        /// from CompList, 1 when a load or earlier step failed.
        /// </summary>
        public struct ResultCodesApplet
        {
            public const long NULLComponentInCompList = 0L;
            public const long FAILEDOperation = 1L;
        }

        #region AppletMenu Zone

        protected override string PageUrl
        {
            get
            {
                // The page address is built on base.PagePath, so the page must sit in that folder.
                return base.PagePath + "/DonationSetupPage.aspx";
            }
        }

        #endregion

        #region Constructor Zone

        public DonationSetupApplet()
		{	
        }

        #endregion

        #region Methods Zone

        #region Protected Methods

        protected override void CleanUpStateSettings()
        {
            // The applet's own key is cleared before the base cleanup runs.
            ClearStateValue(m_Modify);
            base.CleanUpStateSettings();
        }

        #endregion  //End of Protected Methods

        #region Public Methods

        public override Result InitView()
        {
            Result result = Result.Success;

            // Without the view access id no page is set, yet the method still returns Success.
            if (this.CurrentUser.HasAccess(m_AccId_DonationSetup_View))
            {
                result += SetViewPage(PageUrl);
            }
            return result;
        }

        #endregion  //End of Public Methods

        #region Virtual Methods

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            result += base.SetDefaultValues();

            this.PageValidationMode = PageValidationMode.CLIENT_AND_SERVER;

            // Applet Component List
            if (result.IsSuccess)
            {
                // Registration happens only if the base defaults succeeded; otherwise the lookups
                // in InitialLoad and DefaultSaveRule find nothing and report code 0.
                CompList.Add(m_Moniker_DonationSetup, m_CompId_DonationSetup);
            }

            return result;
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            result += base.InitialLoad();

            if (result.IsSuccess)
            {
                result += SetViewTabTitle("Donation Setup");
            }

            if (result.IsSuccess)
            {
                // The "as" cast gives null if the entry is missing or does not implement
                // IDonationSetup; both cases take the code 0 branch.
                IDonationSetup donation = CompList.GetByID(m_CompId_DonationSetup) as IDonationSetup;

                if( donation != null)
                {
                    result += donation.GetDonationSetup();

                    if (result.IsSuccess)
                    {
                        // A key above 0 counts as an existing setup and later saves update it; a
                        // key of 0 is treated as no setup yet, so the next save adds a new one.
                        if (donation.DonationSetupKey > 0)
                        {
                            SaveStateValue(m_Modify, "true");
                        }
                        else
                        {
                            SaveStateValue(m_Modify, "false");
                        }
                    }
                    else
                    {
                        // This is appended to the failed result from GetDonationSetup, so the
                        // caller sees both errors and the flag is left unset.
                        result += new Result(
                           this,
                           ResultCodesApplet.FAILEDOperation,
                           ResultSeverity.ERROR,
                           "Failed loading Component Donation in IntialLoad()");
                    }
                }
                else
                {
                    result += new Result(
                       this,
                       ResultCodesApplet.NULLComponentInCompList,
                       ResultSeverity.ERROR,
                       "Component Donation fails to load in InitialLoad()");
                }
            }
            else
            {
                // This runs when the base load or the tab title step failed, and the component is
                // then never fetched.
                result += new Result(
                   this,
                   ResultCodesApplet.FAILEDOperation,
                   ResultSeverity.ERROR,
                   "Failed operation in InitialLoad()");
            }
            return result;
        }

        public override Result DefaultSaveRule()
        {
            Result result = Result.Success;

            // Checking if component was loaded.
            IDonationSetup donationset = CompList.GetByID(m_CompId_DonationSetup) as IDonationSetup;

            if (donationset != null)
            {
                if (result.IsSuccess)
                {
                    // The check trims and lowercases first, so "True " also counts as true; any
                    // other value leads to Add.
                    if (GetStateValue(m_Modify).ToString().Trim().ToLower().Equals("true"))
                    {
                        result += donationset.Update();
                    }
                    else
                    {
                        result += donationset.Add();
                    }

                    if (result.IsSuccess)
                    {
                        // After a save, the flag becomes "true", so the next save updates the
                        // record just added instead of adding a second one.
                        SaveStateValue(m_Modify, "true");
                        // IsClean is set only after a successful save; on failure it keeps its
                        // previous value.
                        IsClean = true;
                    }
                }
            }
            else
            {
                result += new Result(
                  this,
                  ResultCodesApplet.NULLComponentInCompList,
                  ResultSeverity.ERROR,
                  "Donation Component is null in DefaultSaveRule()");
            }
            return result;
        }

        #endregion  //End of Virtual Methods
        #endregion  //End of Method Zone
    }
}
