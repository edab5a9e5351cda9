/*
 * Holds the app-wide session context. The most recently constructed instance becomes the static
 * Current. It carries the service clients, the signed-in user and token, version-check results and
 * an optional dispatcher for running work. Signing in stores the user and token together, while
 * clearing blanks only the token.
 */
using System;
using NorvaTra.Entities;
using Plugin.XControlLib.Interface;
using LorreNor.Interface;
using LorreNor.Model;

namespace LorreNor
{
    public abstract class AbstractContent
    {
        /// <summary>
        /// Every constructor call reassigns this, so it points at the most recently created
        /// instance.
        /// </summary>
        public static AbstractContent Current { get; protected set; }

        public Dispatcher Dispatcher { get; set; }

        public IRestClient restClient { get; protected set; }

        public UserData CurrentUser {get; protected set;}

        public String Token {get; protected set;}

        public String LoginName {get; protected set;}

        public int HttpRetryMaxCount { get; set; }

        public IUserInterface userClient
        {
            get;
            protected set;
        }

        public ITankInterface tankClient
        {
            get;
            protected set;
        }

        public ISysInterface sysClient
        {
            get;
            protected set;
        }

        public IReportInterface reportClient
        {
            get;
            protected set;
        }

        public ITrackInterface trackClient
        {
            get;
            protected set;
        }

        public string RemoteVer { get; set; }
        public string CurrentVer { get; set; }

        public bool CanUpdate { get; set; }

        public AbstractContent()
        {
            Current = this;
            HttpRetryMaxCount = 3;
        }

        /// <summary>
        /// Runs the action through Dispatcher when one is set; otherwise it runs synchronously on
        /// the calling thread.
        /// </summary>
        public void Invoke(Action action)
        {
            if (null != this.Dispatcher)
            {
                this.Dispatcher.Invoke(action);
            }
            else action();
        }

        /// <summary>
        /// userData must be non-null because its Token is read here. The token is copied into its
        /// own property, so CleanToken can blank it without touching CurrentUser.
        /// </summary>
        public void SetLoginInfo(string loginName, UserData userData)
        {
            CurrentUser = userData;
            Token = userData.Token;            
            LoginName = loginName;
        }

        public void CleanToken()
        {
            // Sets an empty string rather than null and leaves CurrentUser and LoginName in place.
            Token = "";        
        }



    }
}
