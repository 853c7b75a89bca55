/*
 * Declares the refactoring kinds as eight classes that add nothing to RefactoringAction: each
 * passes its engine straight to the base, so the class itself is what tells one kind of change
 * from another.
 */
namespace Daldevel.RemoteDesktopManager.Managers
{
    // The refactorings that RefactoringManager lists.
    public class ExtractCredentialEntryRefactoring(ConnectionEngine engine) : RefactoringAction(engine);

    public class ExtractVPNRefactoring(ConnectionEngine engine) : RefactoringAction(engine);

    public class ExtractContactRefactoring(ConnectionEngine engine) : RefactoringAction(engine);

    public class ExtractOTPRefactoring(ConnectionEngine engine) : RefactoringAction(engine);

    /// <summary>
    /// RefactoringAction.NewInstance rebuilds an action through Activator with one engine argument,
    /// so each class needs this single-engine constructor.
    /// </summary>
    public class ConvertToCredentialEntryRefactoring(ConnectionEngine engine) : RefactoringAction(engine);

    public class ConvertToDataEntryRefactoring(ConnectionEngine engine) : RefactoringAction(engine);

    public class ConvertToWebRefactoring(ConnectionEngine engine) : RefactoringAction(engine);

    public class ConvertWithTemplateRefactoring(ConnectionEngine engine) : RefactoringAction(engine);
}
