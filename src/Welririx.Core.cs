using System;

namespace Welririx.Core
{
    /// <summary>
    /// ResultSeverity
    /// </summary>
    public enum ResultSeverity
    {
        SUCCESS,
        ERROR
    }

    /// <summary>
    /// The outcome of an operation; a sum is an error when either side is, with both messages.
    /// </summary>
    public class Result
    {
        private readonly ResultSeverity m_Severity;

        public Result(object source, long code, ResultSeverity severity, string message)
        {
            m_Severity = severity;
            Message = message;
        }

        public static Result Success
        {
            get { return new Result(null, 0L, ResultSeverity.SUCCESS, String.Empty); }
        }

        public bool IsSuccess
        {
            get { return m_Severity != ResultSeverity.ERROR; }
        }

        public string Message { get; }

        public static Result operator +(Result left, Result right)
        {
            return new Result(null, 0L, left.IsSuccess ? right.m_Severity : left.m_Severity,
                (left.Message + " " + right.Message).Trim());
        }
    }

    /// <summary>
    /// The user an applet runs for, with the access ids granted to them.
    /// </summary>
    public class User
    {
        private readonly string[] m_AccessIds;

        public User(string accessIds)
        {
            m_AccessIds = accessIds.Split(',');
        }

        public bool HasAccess(int accessId)
        {
            return Array.IndexOf(m_AccessIds, accessId.ToString()) >= 0;
        }
    }
}
