/*
 * Implements ITemplateService by forwarding each call to the static TemplateManager. Templates,
 * shared templates, default-type templates and personal credential entries all live there. Most
 * calls take a ConnectionEngine to say which data source to work against. LocalTemplates,
 * HasDefaultTypeTemplate, ResetDefaultTypeTemplate, GetTemplateName, SetTemplateSourceID and
 * RemoveLocalTemplate take none. A few forwards add a fixed argument the interface does not
 * expose, as in Templates, RemoveLocalTemplate and GetTemplatesWithPermission.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using System;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class TemplateService : ITemplateService
    {
        /// <summary>
        /// Needs no engine, unlike SharedTemplates, and is re-read from TemplateManager on each
        /// access.
        /// </summary>
        public Connection[] LocalTemplates => TemplateManager.LocalTemplates;
        
        public string ServiceName => "TemplateService";

        public Connection[] SharedTemplates(ConnectionEngine engine)
        {
            return TemplateManager.SharedTemplates(engine);
        }

        /// <summary>
        /// Eighteen bool flags are forwarded by position in the declared order. Swapping two of
        /// them still compiles but changes which setting is copied. By default applyVPN,
        /// applyCustomImage and applyPort are false and the rest are true.
        /// </summary>
        public void ApplySpecificSettingsToTemplate(ConnectionEngine engine, Connection destination, Connection source, bool applyHost = true, bool applyUsername = true, bool applyDomain = true, bool applyPassword = true, bool applyDescription = true, bool applyGroup = true, bool applyVPN = false, bool applyInformation = true, bool applyCustomImage = false, bool keepAlternateHost = true, bool applyTags = true, bool applyName = true, bool applyPort = false, bool applyOTP = true, bool applySortPriority = true)
        {
            TemplateManager.ApplySpecificSettingsToTemplate(engine, destination, source, applyHost, applyUsername, applyDomain, applyPassword, applyDescription, applyGroup, applyVPN, applyInformation, applyCustomImage, keepAlternateHost, applyTags, applyName, applyPort, applyOTP, applySortPriority);
        }

        /// <summary>
        /// The only CreateDefaultTypeTemplate overload that takes string ids and a reset flag. The
        /// typed overloads below pass an enum value and never reset.
        /// </summary>
        public Connection CreateDefaultTypeTemplate(ConnectionEngine engine, string defaultTemplateTypeId, string subTemplateId, bool allowNull, string currentGroup, bool reset = false)
        {
            return TemplateManager.CreateDefaultTypeTemplate(engine, defaultTemplateTypeId, subTemplateId, allowNull, currentGroup, reset);
        }

        public bool IsLocalTemplateSupported(ConnectionEngine engine)
        {
            return TemplateManager.IsLocalTemplateSupported(engine);
        }

        public bool IsSharedTemplateSupported(ConnectionEngine engine)
        {
            return TemplateManager.IsSharedTemplateSupported(engine);
        }

        public SortableBindingList<Connection> Templates(ConnectionEngine engine, bool sharedOnly = false)
        {
            // The third argument is fixed to false, so callers only choose sharedOnly.
            return TemplateManager.Templates(engine, sharedOnly, false);
        }

        /// <summary>
        /// Each of the five typed overloads differs only in the enum type of connectionType.
        /// Overload resolution picks the matching TemplateManager method.
        /// </summary>
        public Connection CreateDefaultTypeTemplate(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType, bool allowNull, string currentGroup)
        {
            return TemplateManager.CreateDefaultTypeTemplate(engine, connectionType, connectionSubType, allowNull, currentGroup);
        }

        public Connection CreateDefaultTypeTemplate(ConnectionEngine engine, GroupConnectionType connectionType, string connectionSubType, bool allowNull, string currentGroup)
        {
            return TemplateManager.CreateDefaultTypeTemplate(engine, connectionType, connectionSubType, allowNull, currentGroup);
        }

        public Connection CreateDefaultTypeTemplate(ConnectionEngine engine, DataEntryConnectionType connectionType, string connectionSubType, bool allowNull, string currentGroup)
        {
            return TemplateManager.CreateDefaultTypeTemplate(engine, connectionType, connectionSubType, allowNull, currentGroup);
        }

        public Connection CreateDefaultTypeTemplate(ConnectionEngine engine, CredentialResolverConnectionType connectionType, string connectionSubType, bool allowNull, string currentGroup)
        {
            return TemplateManager.CreateDefaultTypeTemplate(engine, connectionType, connectionSubType, allowNull, currentGroup);
        }

        public Connection CreateDefaultTypeTemplate(ConnectionEngine engine, DocumentConnectionType connectionType, string connectionSubType, bool allowNull, string currentGroup)
        {
            return TemplateManager.CreateDefaultTypeTemplate(engine, connectionType, connectionSubType, allowNull, currentGroup);
        }

        /// <summary>
        /// When omitted, allowEmpty is true and the fallback type is ConnectionType.RDPConfigured.
        /// </summary>
        public Connection CreateFromTemplate(ConnectionEngine engine, string id, bool allowEmpty = true, ConnectionType defaultType = ConnectionType.RDPConfigured)
        {
            return TemplateManager.CreateFromTemplate(engine, id, allowEmpty, defaultType);
        }

        /// <summary>
        /// The three CreateMy* methods have the shape (engine, bool, bool) returning Connection.
        /// That matches the createCredentialsFunction delegate taken by UpdatePersonalCredentials.
        /// </summary>
        public Connection CreateMyPersonalCredentials(ConnectionEngine engine, bool allowNull = false, bool clone = false)
        {
            return TemplateManager.CreateMyPersonalCredentials(engine, allowNull, false);
        }

        public Connection CreateMyPersonalPrivateKey(ConnectionEngine engine, bool allowNull = false, bool clone = false)
        {
            return TemplateManager.CreateMyPersonalPrivateKey(engine, allowNull, false);
        }

        public Connection CreateMyPrivilegedAccount(ConnectionEngine engine, bool allowNull = false, bool clone = false)
        {
            return TemplateManager.CreateMyPrivilegedAccount(engine, allowNull, false);
        }

        /// <summary>
        /// With subTemplateId left null, the call works on the default template for
        /// defaultTemplateTypeId alone.
        /// </summary>
        public bool EditDefaultTypeTemplate(ConnectionEngine engine, string defaultTemplateTypeId, string subTemplateId = null)
        {
            return TemplateManager.EditDefaultTypeTemplate(engine, defaultTemplateTypeId, subTemplateId);
        }

        public Connection FindSharedTemplateByName(ConnectionEngine engine, string name)
        {
            return TemplateManager.FindSharedTemplateByName(engine, name);
        }

        /// <summary>
        /// Template group children are included in the search only when
        /// includeTemplateGroupChildren is true.
        /// </summary>
        public Connection FindTemplate(ConnectionEngine engine, string id, bool includeTemplateGroupChildren = false)
        {
            return TemplateManager.FindTemplate(engine, id, includeTemplateGroupChildren);
        }

        public Connection FindTemplateByName(ConnectionEngine engine, string name)
        {
            return TemplateManager.FindTemplateByName(engine, name);
        }

        public string GetTemplateName(Connection connection, bool useTemplateEntryName = false)
        {
            return TemplateManager.GetTemplateName(connection, useTemplateEntryName);
        }

        /// <summary>
        /// Takes the same id pair as EditDefaultTypeTemplate but no engine.
        /// </summary>
        public bool HasDefaultTypeTemplate(string defaultTemplateTypeId, string subTemplateId = null)
        {
            return TemplateManager.HasDefaultTypeTemplate(defaultTemplateTypeId, subTemplateId);
        }

        /// <summary>
        /// By default resetId is true. SetTemplateSourceID requires the caller to pass its resetID
        /// explicitly.
        /// </summary>
        public void InitializeTemplateInstance(ConnectionEngine engine, Connection connection, bool resetId = true)
        {
            TemplateManager.InitializeTemplateInstance(engine, connection, resetId);
        }

        public void LegacyAddTemplate(ConnectionEngine engine, Connection connection)
        {
            TemplateManager.LegacyAddTemplate(engine, connection);
        }

        public void RemoveLocalTemplate(Connection connection)
        {
            // The second argument is fixed to true for every caller of this service.
            TemplateManager.RemoveLocalTemplate(connection, true);
        }

        public void ResetDefaultTypeTemplate(string defaultTemplateTypeId)
        {
            TemplateManager.ResetDefaultTypeTemplate(defaultTemplateTypeId);
        }

        public CredentialMyPersonalCredentialResolver ResolveMyDefaultCredentials(ConnectionEngine engine, CredentialResolveParameters credentialResolveParameters = null)
        {
            return TemplateManager.ResolveMyDefaultCredentials(engine, credentialResolveParameters);
        }

        public CredentialMyPrivilegedAccountResolver ResolveMyPrivilegedAccount(ConnectionEngine engine, CredentialResolveParameters credentialResolveParameters = null)
        {
            return TemplateManager.ResolveMyPrivilegedAccount(engine, credentialResolveParameters);
        }

        public void SaveMyPersonalCredentialTypeTemplate(ConnectionEngine engine, Connection myPersonalCredentials)
        {
            TemplateManager.SaveMyPersonalCredentialTypeTemplate(engine, myPersonalCredentials);
        }

        public Connection SelectAddEntryTemplate(ConnectionEngine engine, bool isOpenWithParameter = false)
        {
            return TemplateManager.SelectAddEntryTemplate(engine, isOpenWithParameter);
        }

        /// <summary>
        /// Takes an array of template Guids and returns an array. multiSelect defaults to false.
        /// </summary>
        public Connection[] SelectHostConnectorTemplate(ConnectionEngine engine, Guid[] templatesID, bool multiSelect = false)
        {
            return TemplateManager.SelectHostConnectorTemplate(engine, templatesID, multiSelect);
        }

        /// <summary>
        /// By default copy is true and every other option is false.
        /// </summary>
        public Connection SelectTemplate(ConnectionEngine engine, bool copy = true, bool allowLocalTemplates = false, bool isOpenWithParameters = false, bool hideCredentialTemplateSelection = false, bool ignoreSystemVaultRestrictions = false)
        {
            return TemplateManager.SelectTemplate(engine, copy, allowLocalTemplates, isOpenWithParameters, hideCredentialTemplateSelection, ignoreSystemVaultRestrictions);
        }

        public void SetTemplateSourceID(Connection connection, bool resetID)
        {
            TemplateManager.SetTemplateSourceID(connection, resetID);
        }

        public void UpdateLocalMyCredentials(ConnectionEngine engine)
        {
            TemplateManager.UpdateLocalMyCredentials(engine);
        }

        /// <summary>
        /// The delegate is called with the engine and two flags and must return the credential
        /// Connection. One of the CreateMy* methods fits this shape.
        /// </summary>
        public void UpdatePersonalCredentials(ConnectionEngine engine, Func<ConnectionEngine, bool, bool, Connection> createCredentialsFunction, string fileName)
        {
            TemplateManager.UpdatePersonalCredentials(engine, createCredentialsFunction, fileName);
        }

        public SortableBindingList<Connection> GetTemplatesWithPermission(ConnectionEngine engine, SecurityRoleRight view)
        {
            // The third argument is fixed to false, and the role right is forwarded as view.
            return TemplateManager.GetTemplatesWithPermission(engine, view, false);
        }
    }
}
