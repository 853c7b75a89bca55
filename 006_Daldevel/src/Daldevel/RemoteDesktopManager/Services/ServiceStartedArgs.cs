/*
 * Carries the service that has started to OnServiceStarted handlers. The reference is set once in
 * the constructor, is not checked for null, and is kept in a readonly field, so it cannot change
 * afterward.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class ServiceStartedArgs : EventArgs
    {

        #region Constructors and destructor

        public ServiceStartedArgs(IService theService)
        {
            this.service = theService;
        }

        #endregion

        #region Properties

        private readonly IService service;

        public IService Service
        {
            get { return this.service; }
        }

        #endregion

    }
}
