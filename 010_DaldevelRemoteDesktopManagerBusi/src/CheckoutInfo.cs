namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The check-out of an entry: only the user holding it may edit the entry; anyone may when nobody does.
    /// </summary>
    public class CheckoutInfo
    {
        public CheckoutInfo(string checkedOutByUserID)
        {
            CheckedOutByUserID = checkedOutByUserID;
        }

        public string CheckedOutByUserID { get; }

        public bool CanEdit(string userID)
        {
            return string.IsNullOrEmpty(CheckedOutByUserID) || CheckedOutByUserID == userID;
        }
    }
}
