/*
 * Keeps a fixed set of refactoring action prototypes, built once when the class is first used. The
 * prototypes are created with whatever engine is the current UI engine at that moment. The only
 * way out is Actions, which hands back copies made through NewInstance and bound to the engine the
 * caller supplies.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers;

public static class RefactoringManager
{
    private static readonly List<RefactoringAction> actions;

    static RefactoringManager()
    {
        actions = [];
        RegisterActions();
    }

    public static RefactoringAction[] Actions(ConnectionEngine engine)
    {
        engine.AssertNotNull();
        // Returns a new array on every call, in registration order.
        return [.. actions.Select(a => a.NewInstance(engine))];
    }

    private static void RegisterActions()
    {
        ConnectionEngine engine = EngineCurrencyManager.CurrentUIEngine;
        actions.Add(new ExtractCredentialEntryRefactoring(engine));
        actions.Add(new ExtractVPNRefactoring(engine));
        actions.Add(new ExtractContactRefactoring(engine));
        actions.Add(new ExtractOTPRefactoring(engine));
        actions.Add(new ConvertToCredentialEntryRefactoring(engine));
        actions.Add(new ConvertToDataEntryRefactoring(engine));
        actions.Add(new ConvertToWebRefactoring(engine));

        // This check runs only once, during type initialization, so the template conversion is
        // present or absent for the life of the process.
        if (ApplicationService.IsRemoteDesktopManager)
        {
            actions.Add(new ConvertWithTemplateRefactoring(engine));
        }
    }
}
