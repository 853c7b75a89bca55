namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// A change of form that the user can apply to entries (extract their credentials, convert them to another kind...),
    /// bound to the engine whose entries it changes.
    /// </summary>
    public abstract class RefactoringAction(ConnectionEngine engine)
    {
        public ConnectionEngine Engine { get; } = engine;

        /// <summary>
        /// The same action bound to another engine.
        /// </summary>
        public RefactoringAction NewInstance(ConnectionEngine engine)
        {
            return (RefactoringAction)Activator.CreateInstance(GetType(), engine);
        }
    }
}
