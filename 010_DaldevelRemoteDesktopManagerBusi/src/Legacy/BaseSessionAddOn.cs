using Daldevel.Drawing;

namespace Daldevel.RemoteDesktopManager.Business.Legacy
{
    /// <summary>
    /// An add-on of the earlier form: a kind of session of its own with its images, opened in an outside application
    /// or in a frame of the app.
    /// </summary>
    public abstract class BaseSessionAddOn : BaseSessionAddOnOptionalConnector, ISessionAddOn
    {
        public abstract string AddOnDescription { get; }

        public abstract System.Guid AddOnID { get; }

        public virtual string AddOnVersion => GetType().Assembly.GetName().Version.ToString();

        public abstract Image LargeImage { get; }

        public abstract string Name { get; }

        public abstract Image SmallImage { get; }

        /// <summary>
        /// The frame that shows the session in the app; an add-on that shows none here creates none.
        /// </summary>
        public virtual IEmbeddedSessionUserControl CreateEmbeddedFrame(string parameters, Connection session)
        {
            return CreateEmbeddedFrame(parameters);
        }

        public virtual IEmbeddedSessionUserControl CreateEmbeddedFrame(string parameters)
        {
            return null;
        }
    }
}
