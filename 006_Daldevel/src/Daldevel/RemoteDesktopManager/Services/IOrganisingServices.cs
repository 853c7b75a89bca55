/*
 * Declares eight interfaces that have no members, so each one is only a type, usable for instance
 * as the key under which ServiceContainer registers and resolves an object.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
    public interface IKeywordsService
    {
    }

    public interface ICountryService
    {
    }

    public interface IDomainService
    {
    }

    public interface IConnectionEditorParameters
    {
    }

    public interface IConnectionEditorResult
    {
    }

    public interface IGroupConnectionService
    {
    }

    public interface IPrivateConnectionService
    {
    }

    public interface IAdvancedSearchService
    {
    }
}
