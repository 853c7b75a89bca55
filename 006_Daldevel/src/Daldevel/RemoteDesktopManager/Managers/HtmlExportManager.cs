/*
 * Builds HTML views of entries, a sealed-entry page, a grid export and a clipboard diagnostic
 * report by filling Handlebars templates read from embedded resources. Export and Sealed first
 * call PrepareTemplates, which compiles the overview templates into a shared static Handlebars
 * context and template dictionary the first time it runs, then registers the CSS, font and script
 * partials again on each call because they depend on the theme and the export parameters.
 * GenerateEntryModel turns each connection into an OverviewEntry: it applies variables and
 * overrides, then hands the connection to section builders picked by connection type, and most
 * builders drop rows whose value is blank. When a template renders, the InsertRowPartial helper
 * writes each row through a row template chosen by the row's runtime type. The public Get/Write
 * helpers build small HTML fragments by hand; labels and table cells are HTML-encoded there, while
 * icon, value and action fragments are passed through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Icons;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.Utils;
using System.Text.RegularExpressions;
using HandlebarsDotNet;
using System.Runtime.CompilerServices;
using Daldevel.Drawing;
using Daldevel.RemoteDesktopManager.Business.Security;
using Daldevel.RemoteDesktopManager.Functions;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class HtmlExportManager
    {
        /// <summary>
        /// Shared Handlebars environment for entry overviews. PrepareTemplates creates it on the
        /// first call. Later calls register the cssText, fontText and script partials on it again,
        /// so whatever the last Export or Sealed call registered stays in place until the next one.
        /// </summary>
        private static IHandlebars handlebarOverviewContext;
        /// <summary>
        /// Compiled overview templates keyed by name ("Template", "Sealed", "Row", "RowHref" and so
        /// on), all compiled against handlebarOverviewContext. The field is null until
        /// PrepareTemplates runs. The InsertRowPartial helper holds a reference to this same
        /// dictionary.
        /// </summary>
        private static Dictionary<string, HandlebarsTemplate<object, object>>? registeredTemplates;

        /// <summary>
        /// Builds a snapshot of the clipboard settings and requester lists as string tables,
        /// renders it with the ClipboardDiagnostic template through the static global Handlebars
        /// environment, and returns the HTML as bytes. The thread culture and UI culture are
        /// switched to en-US for the whole call. That makes culture-sensitive number formatting and
        /// resource lookups produce the same text whatever the user's settings.
        /// </summary>
        public static byte[] CreateClipboardDiagnosticReport(int clipboardDelay, ClipboardCopyMethod clipboardCopyMethod, CredentialCopyOptionMode credentialCopyOption, ClipboardRequesterInformation[] blacklisted, ClipboardRequesterInformation[] whitelisted, Business.Options.ClipboardBlacklistConfiguration[] blacklists, Business.Options.ClipboardDelayConfiguration[] delays)
        {
            // Saves both cultures so the finally block can put them back.
            var currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            var currentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            try
            {
                // Both cultures change before any model value is formatted. The finally block
                // restores them even when resource loading, compiling or rendering throws.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");

                var sb = new StringBuilder();

                // A dark theme selects the black stylesheet. Any other theme uses the default
                // stylesheet.
                string cssPath = ThemeManager.Theme == WindowsUITheme.Dark
                    ? "Daldevel.RemoteDesktopManager.Resources.CSS.black.ExportHtmlStyleBlack.css"
                    : "Daldevel.RemoteDesktopManager.Resources.CSS.ExportHtmlStyle.css";

                // Every section is a sequence of string arrays, so the template prints cells by
                // position. A negative clipboardDelay means disabled and is shown as the disabled
                // label followed by its magnitude: -30 becomes the label plus "(30)", and 15 stays
                // "15". The Select projections are lazy, so they run only while the template
                // enumerates them, which happens inside the try while en-US is still active.
                var model = new {
                    overview = new string[][]
                    {
                        new[]{Properties.UIResources.lblClearClipboardDelay, clipboardDelay < 0 ? $"{Properties.UIResources.lblDisabled} ({Math.Abs(clipboardDelay)})": clipboardDelay.ToString()},
                        new[]{Properties.UIResources.lblClipboardCopyMethod, LocalizationManager.GetEnumText(clipboardCopyMethod) },
                        new[]{Properties.UIResources.lblCredentialCopyOptions, LocalizationManager.GetEnumText(credentialCopyOption)},
                    },
                    delays = delays.Select(delay => new[]
                                {
                                    delay.Enabled.ToString(),
                                    delay.Description,
                                    delay.ProcessNameDisplay,
                                    delay.CommandLineDisplay,
                                    delay.DelayInMilliseconds.ToString()
                                }),
                    blacklists = blacklists.Select(bl => new[] {
                                    bl.Enabled.ToString(),
                                    bl.Description,
                                    bl.ProcessNameDisplay,
                                    bl.CommandLineDisplay
                                }),
                    whitelisted = whitelisted.Select(wl => new[]{
                                    wl.Id.ToString(),
                                    wl.Name,
                                    wl.Description,
                                    wl.CommandLine,
                                    wl.Requester.ToString(),
                                    wl.PrivateFormatViolation.ToString(),
                                }),
                    blacklisted = blacklisted.Select(bl => new[]{
                                    bl.Id.ToString(),
                                    bl.Name,
                                    bl.Description,
                                    bl.CommandLine,
                                    bl.Requester.ToString(),
                                    bl.PrivateFormatViolation.ToString(),
                                }),
                };

                // The template is read and compiled again on every call, in the global
                // environment, not in handlebarOverviewContext.
                var template = Handlebars.Compile(ReportManager.GetResourceContent("Daldevel.RemoteDesktopManager.Resources.Reports.ClipboardDiagnostic.hbs"));

                // The cssText and image partials are registered in the global environment, so they
                // remain there after this call returns. The CSS is taken from CurrentUIEngine with
                // an empty report id, not from an engine argument.
                Handlebars.RegisterTemplate("cssText", ManifestManager.PrepareCssText(ReportDescriptor.GetCssText(EngineCurrencyManager.CurrentUIEngine, cssPath, Guid.Empty, true)));
                Handlebars.RegisterTemplate("image", ImageResources.GetSvgRaw("Clipboard", Daldevel.Images.ImagePaletteType.Folder));

                // Rendering here, before the finally block runs, is what makes the lazy row
                // projections format under en-US.
                sb.AppendLine(template(model));

                return sb.ToString().ToBytes();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = currentUICulture;
            }
        }

        /// <summary>
        /// Renders a full overview of one or more entries. PrepareTemplates must run before the
        /// dictionary lookup: the dictionary is null until then, and the CSS and script partials
        /// for these parameters are registered there.
        /// </summary>
        public static string Export(ConnectionEngine engine, List<Connection> connections, string title, HtmlExportParameters parameters)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            PrepareTemplates(engine, parameters);
            var model = GenerateEntryModel(engine, connections, title, parameters);
            return registeredTemplates["Template"](model);
        }

        /// <summary>
        /// Renders the placeholder page for a sealed entry. The model holds the offline flag, the
        /// localized messages and an image tag, and it is rendered with the "Sealed" template.
        /// </summary>
        public static string Sealed(ConnectionEngine engine, Connection connection, HtmlExportParameters parameters)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            // The chest image is deployed into the Images asset folder first, so the relative path
            // "Images/SealedChest.png" used for the image tag below points at an existing asset.
            HtmlAssetManager.DeployAsset("Daldevel.RemoteDesktopManager.Resources.Images.SealedChest.png", "Images");

            var model = new { 
                isoffline = engine.IsOffline,
                thisisasealedentry = Properties.MsgResources.ThisIsASealedEntry,
                unsealingthisentrywillnotifytheadministrators = Properties.MsgResources.UnsealingThisEntryWillNotifyTheAdministrators,
                sealedentriesaccessofflinedisabled = Properties.MsgResources.SealedEntriesCannotBeAccessedInOfflineMode,
                unsealentry = Properties.UIResources.lblUnsealEntry, 
                image = HtmlAssetManager.GetAssetHtmlImage("Images/SealedChest.png", false, height: "150em")
            };

            // Runs before the "Sealed" lookup for the same reason as in Export: the dictionary and
            // per-call partials must be in place.
            PrepareTemplates(engine, parameters);
            return registeredTemplates["Sealed"](model);
        }

        /// <summary>
        /// Renders a grid model. A fresh Handlebars context is created on every call, so the
        /// cssText partial registered here does not replace the one in the shared overview context
        /// or in the global environment.
        /// </summary>
        public static string ExportDataGridView(ConnectionEngine engine, DataGridViewTemplateModel model)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            string cssPath = ThemeManager.Theme == WindowsUITheme.Dark
                ? "Daldevel.RemoteDesktopManager.Resources.CSS.black.ExportHtmlStyleBlack.css"
                : "Daldevel.RemoteDesktopManager.Resources.CSS.ExportHtmlStyle.css";

            var rawTemplate = ReportManager.GetResourceContent("Daldevel.RemoteDesktopManager.Resources.Reports.DataGridView.hbs");
            var handlebarDataGridViewContext = Handlebars.Create();
            var template = handlebarDataGridViewContext.Compile(rawTemplate);

            // Uses the same report GUID as the overview export, so both read their CSS through the
            // same report id.
            handlebarDataGridViewContext.RegisterTemplate("cssText", ReportDescriptor.GetCssText(engine, cssPath, new Guid("{66079BB7-D174-4E0A-895B-CC9025F52975}"), true));
            return template(model);
        }

        /// <summary>
        /// Wraps a PNG data URI in an img tag. When the conversion fails, GetImageToBase64 returns
        /// an empty string, and the result is an img tag with an empty base64 payload, not null.
        /// </summary>
        public static string ImageToBase64WithHtmlTag(Daldevel.Drawing.Image image)
        {
            return "<img src=\"data:image/png;base64," + GetImageToBase64(image) + "\" />";
        }

        /// <summary>
        /// Exposes the overview model without rendering it. It does not call PrepareTemplates, so
        /// it needs no compiled templates.
        /// </summary>
        public static OverviewModel GetEntryModel(ConnectionEngine engine, List<Connection> connections, string title, HtmlExportParameters parameters)
        {
            return GenerateEntryModel(engine, connections, title, parameters);
        }

        /// <summary>
        /// Returns either an HTML img tag holding a base64 PNG or raw SVG markup, so callers must
        /// insert the result unencoded. Sources are tried in this order: null input (returns null),
        /// linked image, the entry's own image, a theme-coloured SVG, a palette SVG, a custom SVG,
        /// a custom bitmap, and finally the default image for the connection type and subtype.
        /// </summary>
        public static string GetImageFromConnection(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            string image = null;

            if (connection is null)
            {
                return null;
            }

            // A linked image wins over every other source and is returned at once as a bitmap.
            if (connection.HasLinkedImage)
            {
                return ImageToBase64WithHtmlTag(GetLargeImage(engine, connection));
            }

            // The entry's own image is used only when it also has an MD5. Without one, the SVG
            // path below is taken even though HasImage is true. The tag built here is never null,
            // so it is what the final return gives back.
            if (connection.HasImage && !String.IsNullOrEmpty(connection.ImageMD5))
            {
                image = ImageToBase64WithHtmlTag(GetLargeImage(engine, connection));
            }
            else
            {
                var descriptor = ConnectionTypeManager.GetDescriptor(engine, connection);

                // For default-coloured images the colour pair comes from the image name: the
                // second colour is used in the dark theme and the first otherwise. A null colour
                // leaves image null and moves on to the palette lookup.
                if (ImageManager.IsDefaultColoredImage(connection))
                {
                    var colors = ImageManager.GetColorFromImageName(connection.ImageName);
                    var color = ThemeManager.Theme == WindowsUITheme.Dark ? colors.Item2 : colors.Item1;

                    if (color != null)
                    {
                        image = ImageResources.GetSvgRaw(connection.GetSvgName(engine), color);
                    }
                }            
                
                // Runs only when the coloured lookup produced null. The palette comes from the
                // type descriptor and falls back to FixedAssigned when no descriptor is found.
                image ??= ImageResources.GetSvgRaw(connection.GetSvgName(engine), descriptor?.ImagePaletteType ?? Daldevel.Images.ImagePaletteType.FixedAssigned);

                // Any non-empty SVG is returned as is. An empty string does not stop the search
                // here, although ??= above only replaces null.
                if (!String.IsNullOrEmpty(image))
                {
                    return image;
                }

                // Next candidate: a custom SVG tinted with the custom image colour looked up by
                // image name.
                image = ImageResources.GetCustomSvgRaw(connection.GetSvgName(engine), CustomImageManager.GetCustomImageColorHex(connection.ImageName));

                // When no custom SVG is produced, the custom bitmap is loaded. If it exists, the
                // custom SVG is requested once more, and when that gives null the bitmap itself is
                // embedded as an img tag.
                if (String.IsNullOrEmpty(image))
                {
                    var imageCustom = CustomImageManager.LoadCustomLargeImage(connection.ImageName);

                    if (imageCustom != null)
                    {
                        image = ImageResources.GetCustomSvgRaw(connection.GetSvgName(engine), CustomImageManager.GetCustomImageColorHex(connection.ImageName));
                        
                        image ??= ImageToBase64WithHtmlTag(imageCustom);
                    }
                }
            }

            // When image is still null, the default large image for the connection type and
            // subtype is embedded. An empty string is returned unchanged.
            return image ?? ImageToBase64WithHtmlTag(ImageService.GetDefaultLargeImage(engine, connection.ConnectionType, connection.ConnectionSubType));
        }

        /// <summary>
        /// Opens a section container. htmlStyleName is inserted verbatim into the class attribute,
        /// and WriteItemContentEnd supplies the matching closing div.
        /// </summary>
        public static string GetItemContentStart(string htmlStyleName)
        {
            return $"<div class=\"data-section-container {htmlStyleName}\">";
        }

        /// <summary>
        /// Concatenates icon, label, value and action verbatim, so callers pass ready-made HTML
        /// such as GetRowLabel output. A null argument appends nothing, which is how GetRowTable
        /// builds a row with a label only.
        /// </summary>
        public static string GetRow(string label, string value, string icon = "", string action = "")
        {
            var itemRow = new StringBuilder();

            itemRow.AppendLine("<div class=\"data-section\">")
                .Append(icon)
                .AppendLine("   <div class=\"data-section--label-holder\">")
                .Append(label)
                .Append(value)
                .AppendLine("    </div>")
                .Append(action)
                .AppendLine("</div>");

            return itemRow.ToString();
        }

        /// <summary>
        /// Both the tooltip and the visible label are HTML-encoded, and className is inserted as
        /// is.
        /// </summary>
        public static string GetRowLabel(string label, string className = "", string title = "")
        {
            return $"<div title=\"{HtmlUtils.HtmlEncode(title)}\" class=\"data-section--label {className}\"><span>{HtmlUtils.HtmlEncode(label)}</span></div>";
        }

        /// <summary>
        /// Builds an HTML table with encoded headers and cells, with cells and rows joined by CRLF.
        /// For example, cols ["A","B"] and rows [["1","2"]] give one header row with two th cells
        /// and one body row with two td cells. Null or empty rows give an empty string, or a single
        /// "no data" row when showWhenNoData is true.
        /// </summary>
        public static string GetRowTable(string[] cols, string[][] rows, bool showWhenNoData = false)
        {
            if (rows == null || !rows.Any())
            {
                return showWhenNoData ? GetRow(GetRowLabel(Properties.UIResources.lblNoDataToDisplay), null) : string.Empty;
            }

            var itemRow = new StringBuilder();
            itemRow.Append("<div class=\"table-holder\">")
                   .Append("<table class=\"data-section\">")
                   .Append("<thead><tr>")
                   .Append(string.Join("\r\n", cols.Select(col => "<th>" + HtmlUtils.HtmlEncode(col) + "</th>")))
                   .Append("</tr></thead>")
                   .Append("<tbody>")
                   .Append(string.Join("\r\n", rows.Select(row => "<tr>" + string.Join("\r\n", row.Select(col => $"<td class=\"data-section--value preserveBreaks\">{HtmlUtils.HtmlEncode(col)}</td>")) + "</tr>")))
                   .Append("</tbody>")
                   .Append("</table>")
                   .Append("</div>");

            return itemRow.ToString();
        }

        /// <summary>
        /// Formats a date with the short or long pattern from FormatManager. Null gives an empty
        /// string. If formatting throws, the exception is logged and its text becomes the returned
        /// value, so the caller always gets a string.
        /// </summary>
        public static string GetRowValueDate(DateTime? dateTime, bool longDateFormat = false)
        {
            if (dateTime == null) return string.Empty;
            string value;

            try
            {
                var valeur = dateTime.Value;
                value = valeur.ToString(FormatManager.GetDateFormat(longDateFormat));
            }
            catch (Exception e)
            {
                LogManager.LogDebug(e);
                value = e.ToString();
            }

            return value;
        }

        /// <summary>
        /// Gives a relative "ago" text. isUtc selects the UTC-aware conversion, and addSuffix is
        /// passed through unchanged. Null gives an empty string.
        /// </summary>
        public static string GetRowValueDateAgo(DateTime? dateTime, bool isUtc = false, bool addSuffix = true)
        {
            if (!dateTime.HasValue)
            {
                return string.Empty;
            }

            return isUtc
                ? FormatManager.UtcToAgoString(dateTime, addSuffix)
                : FormatManager.ToAgoString(dateTime, addSuffix);
        }

        /// <summary>
        /// Closes a container opened by WriteItemContentStart or GetItemContentStart. A null
        /// builder is ignored.
        /// </summary>
        public static void WriteItemContentEnd(StringBuilder? div)
        {
            div?.Append("</div>");
        }

        /// <summary>
        /// Appends the opening container div. A null builder is ignored, so the start and end calls
        /// can be paired without null checks.
        /// </summary>
        public static void WriteItemContentStart(string htmlStyleName, StringBuilder? div)
        {
            div?.Append(GetItemContentStart(htmlStyleName));
        }
        
        /// <summary>
        /// A custom contact text, when present, wins over the contact looked up by ID. A null
        /// connection returns an empty string before the engine is checked.
        /// </summary>
        private static string FormatContactLink(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }
            
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            if (!string.IsNullOrEmpty(connection.MetaInformation.ContactLinkCustom))
            {
                return connection.MetaInformation.ContactLinkCustom;
            }

            return ContactTypeManager.FormatContactName(engine, connection.MetaInformation.ContactLinkID);
        }

        /// <summary>
        /// Same precedence as FormatContactLink, applied to the team link: custom text first,
        /// otherwise the name resolved from TeamLinkID.
        /// </summary>
        private static string FormatTeamLink(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }
            
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            if (!string.IsNullOrEmpty(connection.MetaInformation.TeamLinkCustom))
            {
                return connection.MetaInformation.TeamLinkCustom;
            }
            
            return ContactTypeManager.FormatContactName(engine, connection.MetaInformation.TeamLinkID);
        }
        
        /// <summary>
        /// Additional info for PAM accounts. The heartbeat time is shown only when the last
        /// heartbeat succeeded, and it uses DateTime.ToString in the current culture, not
        /// GetRowValueDate. Rows are added unconditionally, and the final filter removes any with a
        /// blank value.
        /// </summary>
        private static OverviewRow[] GenerateAdditionalInfoPamSectionRows(Connection connection)
        {
            var rows = new List<OverviewRow>();

            rows.Add(new OverviewRow
            {
                ClassName = "LastSuccessfulHeartbeat",
                Label = Properties.UIResources.lblLastSuccessfulHeartbeat,
                Value = connection.PAM.LastHeartbeatSuccessful ? connection.PAM.LastHeartbeatDateTime?.ToString() : null,
            });

            // Only this row checks for a value before it is added, because GetRowValueDate would
            // turn null into an empty string anyway.
            if (connection.UpdateDateTime.HasValue)
            {
                rows.Add(new OverviewRow
                {
                    ClassName = "ModifiedOn",
                    Label = Properties.UIResources.lblModifiedOn,
                    Value = GetRowValueDate(connection.UpdateDateTime, true),
                });
            }

            rows.Add(new OverviewRow
            {
                ClassName = "ModifiedBy",
                Label = Properties.UIResources.lblModifiedBy,
                Value = connection.UpdatedBy,
            });

            // Drops rows whose value is null, empty or whitespace, so for example a missing
            // UpdatedBy removes the ModifiedBy row.
            return rows.Where(x => !String.IsNullOrWhiteSpace(x.Value)).ToArray();
        }

        /// <summary>
        /// Builds VPN rows, plus the rows of the referenced session for session-based VPN or SSH.
        /// Creation and modification metadata are added only when the parameters ask for them. All
        /// rows pass through the blank-value filter at the end.
        /// </summary>
        private static OverviewRow[] GenerateAdditionalInfoSectionRows(ConnectionEngine engine, Connection connection, HtmlExportParameters parameters)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var rows = new List<OverviewRow>();

            if (connection.VPN.Mode != VPNMode.None)
            {
                // The VPN name comes from the VPN lookup, or is empty when none is found.
                // Inherited mode replaces it with the inherited label, and an empty name is
                // removed by the final filter.
                string vpnName = VPNManager.Find(engine, connection.VPN.Application, connection.VPN.ApplicationSubType)?.Name ?? string.Empty;

                if (connection.VPN.Mode == VPNMode.Inherited)
                {
                    vpnName = Properties.UIResources.lblInherited;
                }

                rows.Add(new OverviewRow
                {
                    ClassName = "VPNType",
                    Label = Properties.UIResources.lblVPNType,
                    Value = vpnName,
                });

                if (connection.VPN.Application == VPNApplication.SessionVPN || connection.VPN.Application == VPNApplication.SessionSSH)
                {
                    if (!String.IsNullOrEmpty(connection.VPN.ExistingSessionID))
                    {
                        // The referenced session is looked up in CurrentUIEngine, while its
                        // connector is found through the engine argument.
                        var session = EngineCurrencyManager.CurrentUIEngine.FindConnection(connection.VPN.ExistingSessionID);

                        if (session != null)
                        {
                            var subDescriptor = ConnectionTypeManager.FindConnector(engine, session.ConnectionType, session.ConnectionSubType);

                            if (subDescriptor != null)
                            {
                                // The session's own connector exports these rows with the same
                                // parameters, and they pass through the same blank filter as the
                                // other rows.
                                rows.AddRange(subDescriptor.ExportToHtml(session, parameters));
                            }
                        }
                    }
                }
            }

            // Creation date and creator are added only when the parameters request creation
            // metadata. Modification rows are grouped under the same flag.
            if (parameters.IsIncludeCreationMetadata)
            {
                if (connection.CreationDateTime.HasValue)
                {
                    rows.Add(new OverviewRow
                    {
                        ClassName = "CreationDate",
                        Label = Properties.UIResources.lblCreationDate,
                        Value = GetRowValueDate(connection.CreationDateTime, true),
                    });
                }

                rows.Add(new OverviewRow
                {
                    ClassName = "CreatedBy",
                    Label = Properties.UIResources.lblCreatedBy,
                    Value = connection.CreatedBy,
                });

                if (connection.UpdateDateTime.HasValue)
                {
                    rows.Add(new OverviewRow
                    {
                        ClassName = "ModifiedOn",
                        Label = Properties.UIResources.lblModifiedOn,
                        Value = GetRowValueDate(connection.UpdateDateTime, true),
                    });
                }

                rows.Add(new OverviewRow
                {
                    ClassName = "ModifiedBy",
                    Label = Properties.UIResources.lblModifiedBy,
                    Value = connection.UpdatedBy,
                });
            }

            return rows.Where(x => !String.IsNullOrWhiteSpace(x.Value)).ToArray();
        }
        
        /// <summary>
        /// Asks the connector for the connection's type and subtype to export its rows. Rows with
        /// null or empty values are dropped, but whitespace-only values are kept here, unlike in
        /// the other builders. When no connector exists, an empty array is returned.
        /// </summary>
        private static OverviewRow[] GenerateConnectionSectionRows(ConnectionEngine engine, Connection connection, HtmlExportParameters parameters)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var rowsList = new List<OverviewRow>();
            var subDescriptor = ConnectionTypeManager.FindConnector(engine, connection.ConnectionType, connection.ConnectionSubType);
            if (subDescriptor == null)
            {
                return Array.Empty<OverviewRow>();
            }

            rowsList.AddRange(subDescriptor.ExportToHtml(connection, parameters).Where(x => !String.IsNullOrEmpty(x.Value)));
            return rowsList.ToArray();
        }

        /// <summary>
        /// Builds the custom field table from the five fixed fields and then any extra field
        /// entities. It returns null when all five fixed fields are blank and there are no
        /// entities. Fixed fields carry Tag 1 to 5, which later selects their copy action and
        /// sensitive property path. Untitled entities are numbered from 6: the entity at index 2 is
        /// titled with lblCustomFieldTitleX formatted with 8.
        /// </summary>
        private static OverviewTable GenerateCustomFieldSection(ConnectionEngine engine, Connection connection, HtmlExportParameters parameters)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var metaRow = connection.MetaInformation;

            // This early exit tests IsNullOrWhiteSpace, but each fixed field below is added when
            // IsNullOrEmpty is false. A field holding only spaces is therefore listed whenever the
            // table is built.
            if (new[] {
                metaRow.GetCustomField1ValueOrSensitive(),
                metaRow.GetCustomField2ValueOrSensitive(),
                metaRow.GetCustomField3ValueOrSensitive(),
                metaRow.GetCustomField4ValueOrSensitive(),
                metaRow.GetCustomField5ValueOrSensitive()}.All(String.IsNullOrWhiteSpace))
            {
                // check for custom field entities
                if (metaRow.CustomFieldEntities == null || !metaRow.CustomFieldEntities.Any())
                {
                    return null;
                }
            }

            var cfList = new List<CustomFieldEntity>();

            if (!String.IsNullOrEmpty(metaRow.GetCustomField1ValueOrSensitive()))
            {
                // A hidden field becomes Concealed and keeps its hidden flag. The default title is
                // used when no custom title is set.
                var cf = new CustomFieldEntity
                {
                    CustomFieldTitle = String.IsNullOrEmpty(metaRow.CustomField1Title) ? Properties.UIResources.lblCustomFieldTitle1 : metaRow.CustomField1Title,
                    CustomFieldHidden = metaRow.CustomField1Hidden,
                    CustomFieldType = metaRow.CustomField1Hidden ? CustomFieldType.Concealed : CustomFieldType.Plain,
                    Tag = 1,
                };

                cf.SetCustomFieldValueOrSensitive(metaRow.GetCustomField1ValueOrSensitive());

                cfList.Add(cf);
            }

            if (!String.IsNullOrEmpty(metaRow.GetCustomField2ValueOrSensitive()))
            {
                var cf = new CustomFieldEntity
                {
                    CustomFieldTitle = String.IsNullOrEmpty(metaRow.CustomField2Title) ? Properties.UIResources.lblCustomFieldTitle2 : metaRow.CustomField2Title,
                    CustomFieldHidden = metaRow.CustomField2Hidden,
                    CustomFieldType = metaRow.CustomField2Hidden ? CustomFieldType.Concealed : CustomFieldType.Plain,
                    Tag = 2,
                };

                cf.SetCustomFieldValueOrSensitive(metaRow.GetCustomField2ValueOrSensitive());

                cfList.Add(cf);
            }

            if (!String.IsNullOrEmpty(metaRow.GetCustomField3ValueOrSensitive()))
            {
                var cf = new CustomFieldEntity
                {
                    CustomFieldTitle = String.IsNullOrEmpty(metaRow.CustomField3Title) ? Properties.UIResources.lblCustomFieldTitle3 : metaRow.CustomField3Title,
                    CustomFieldHidden = metaRow.CustomField3Hidden,
                    CustomFieldType = metaRow.CustomField3Hidden ? CustomFieldType.Concealed : CustomFieldType.Plain,
                    Tag = 3,
                };

                cf.SetCustomFieldValueOrSensitive(metaRow.GetCustomField3ValueOrSensitive());

                cfList.Add(cf);
            }

            if (!String.IsNullOrEmpty(metaRow.GetCustomField4ValueOrSensitive()))
            {
                var cf = new CustomFieldEntity
                {
                    CustomFieldTitle = String.IsNullOrEmpty(metaRow.CustomField4Title) ? Properties.UIResources.lblCustomFieldTitle4 : metaRow.CustomField4Title,
                    CustomFieldHidden = metaRow.CustomField4Hidden,
                    CustomFieldType = metaRow.CustomField4Hidden ? CustomFieldType.Concealed : CustomFieldType.Plain,
                     
                    Tag = 4,
                };

                cf.SetCustomFieldValueOrSensitive(metaRow.GetCustomField4ValueOrSensitive());

                cfList.Add(cf);
            }

            if (!String.IsNullOrEmpty(metaRow.GetCustomField5ValueOrSensitive()))
            {
                var cf = new CustomFieldEntity
                {
                    CustomFieldTitle = String.IsNullOrEmpty(metaRow.CustomField5Title) ? Properties.UIResources.lblCustomFieldTitle5 : metaRow.CustomField5Title,
                    CustomFieldHidden = metaRow.CustomField5Hidden,
                    CustomFieldType = metaRow.CustomField5Hidden ? CustomFieldType.Concealed : CustomFieldType.Plain,
                    Tag = 5,
                };

                cf.SetCustomFieldValueOrSensitive(metaRow.GetCustomField5ValueOrSensitive());

                cfList.Add(cf);
            }

            // A null entity array counts as zero entities. Copies of the entities get no Tag, so
            // they have no copy button and an empty property path.
            for (int i = 0; i < (metaRow.CustomFieldEntities?.Length ?? 0); i++)
            {
                var cf = new CustomFieldEntity {
                    CustomFieldTitle = metaRow.CustomFieldEntities[i].CustomFieldTitle,
                    CustomFieldHidden = metaRow.CustomFieldEntities[i].CustomFieldHidden,
                    CustomFieldType = metaRow.CustomFieldEntities[i].CustomFieldType,
                };

                cf.SetCustomFieldValueOrSensitive(metaRow.CustomFieldEntities[i].GetCustomFieldValueOrSensitive());

                if (String.IsNullOrEmpty(cf.CustomFieldTitle))
                {
                    cf.CustomFieldTitle = string.Format(Properties.UIResources.lblCustomFieldTitleX, i + 6);
                }

                cfList.Add(cf);
            }

            // The send button is allowed only when the data source enables it and the role may
            // view this connection's sensitive data. The same role check enables the reveal and
            // copy buttons.
            var canViewSensitiveInformation = engine.Role.CanViewSensitiveInformation(connection);
            var allowDaldevelSend = engine.DataSourceSettings.EnableDaldevelSend && canViewSensitiveInformation;

            // Hidden fields become entries carrying the sensitive value, the export password, a
            // flag that is true outside Context mode, and the reveal, send and copy buttons. Other
            // fields become plain entries.
            return new OverviewTable
            {
                Headers = new[]
                {
                    Properties.UIResources.lblName,
                    Properties.UIResources.lblValue
                },
                Rows = cfList.Select(customFieldEntity => new OverviewTable.Entry[]
                {
                        new OverviewTable.Entry(customFieldEntity.CustomFieldTitle, false),
                        customFieldEntity.CustomFieldHidden
                            ? new OverviewTable.Entry(customFieldEntity.CustomFieldValueSensitive, parameters.Password, parameters.Mode != HtmlExportMode.Context, new[]
                            {
                                OverviewRow.CreateRevealItemButton(canViewSensitiveInformation),
                                OverviewRow.CreateSendButton(engine, allowDaldevelSend, connection, GetCustomFieldSensitivePropertyPath(customFieldEntity)),
                                CreateCustomFieldCopyButton(canViewSensitiveInformation, customFieldEntity),
                            })
                            : new OverviewTable.Entry(customFieldEntity.CustomFieldValue, false)
                }).ToArray(),
                Value = cfList.Count != 0 ? "Table" : string.Empty
            };
        }

        /// <summary>
        /// Exports each data-entry connection type through its descriptor. The first type without a
        /// descriptor is logged and stops the loop, so later types are skipped and rows already
        /// collected are kept.
        /// </summary>
        private static OverviewRow[] GenerateDataEntrySectionRows(ConnectionEngine engine, Connection connection, HtmlExportParameters parameters)
        {
            var rows = new List<OverviewRow>();

            foreach (var typeInfo in connection.DataEntry.ConnectionTypes)
            {
                var descriptor = DataEntryConnectionTypeManager.Find(engine, typeInfo.DataEntryConnectionType, typeInfo.SubConnectionType);
                if (descriptor == null)
                {
                    LogManager.LogInfo($"No type descriptor for {typeInfo.DataEntryConnectionType}-{typeInfo.SubConnectionType}");
                    break;
                }
                
                rows.AddRange(descriptor.ExportToHtml(connection, parameters));

                // A spacer row follows each type only when the entry has more than one type.
                // Spacers still go through the blank-value filter below.
                if (connection.DataEntry.ConnectionTypes.Count > 1)
                {
                    rows.Add(new OverviewRowSpace());
                }
            }

            return rows.Where(x => !String.IsNullOrWhiteSpace(x.Value)).ToArray();
        }

        /// <summary>
        /// In URL mode with a non-blank URL, the description becomes a link row whose text and
        /// target are both the formatted URL. Otherwise plain or RTF-converted text is used when
        /// either description field has content. Null means no description row.
        /// </summary>
        private static OverviewRow GenerateDescriptionRow(ConnectionEngine engine, Connection connection)
        {
            if (connection.DescriptionMode == DescriptionMode.Url && !String.IsNullOrWhiteSpace(connection.DescriptionUrl))
            {
                var url = connection.GetDescriptionUrlFormatted(engine);

                return new OverviewRowHref()
                {
                    ClassName = "Description",
                    Label = Properties.UIResources.lblDescription,
                    Value = url,
                    Href = url,
                    ButtonSvg = ImageResources.GetSvgRaw("OpenWeb", Daldevel.Images.ImagePaletteType.Website)
                };
            }
            else if (!String.IsNullOrWhiteSpace(connection.Description) || !String.IsNullOrWhiteSpace(connection.DescriptionRtf))
            {
                return new OverviewRow
                {
                    ClassName = "Description",
                    Label = Properties.UIResources.lblDescription,
                    Value = connection.DescriptionMode == DescriptionMode.Rtf ? connection.DescriptionRtf.ToText() : connection.Description,
                };
            }

            return null;
        }

		/// <summary>
		/// Warnings come from the first connection only, and an empty list passes null. Each
		/// connection is processed through the copy returned by ApplyVariables, with Context
		/// overrides applied. Its sections are then built by type, and the entries keep the input
		/// order.
		/// </summary>
		private static OverviewModel GenerateEntryModel(ConnectionEngine engine, List<Connection> connections, string title, HtmlExportParameters parameters)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var model = new OverviewModel { FileName = title };

            model.Warnings = GenerateWarnings(engine, connections.FirstOrDefault(), parameters);

            List<OverviewEntry> entries = new List<OverviewEntry>();
            foreach (var c in connections)
            {
                // The third argument is true in Context mode. The overview is built from the
                // returned connection, not from c.
                var tempConnection = VariableManager.ApplyVariables(engine, false, parameters.Mode == HtmlExportMode.Context, c);
                ConnectionOverrideManager.ApplyOverride(engine, tempConnection, OverrideMode.Context);

                var overviewEntry = new OverviewEntry();

                // Temporary access warnings are collected only when the engine supports temporary
                // access. Otherwise the property is left unset.
                if (TemporaryAccessManager.IsSupported(engine))
                {
                    overviewEntry.TemporaryAccessWarnings = GetTemporaryAccessWarningMessages(engine, tempConnection);
                }
                overviewEntry.Title = tempConnection.GetNameExpanded(engine);
                overviewEntry.SubTitle = ConnectionTypeManager.GetTypeName(engine, tempConnection);
                overviewEntry.Image = GetImageFromConnection(engine, tempConnection);
                // General rows depend on the type: Contact, DataEntry and PAMAccount each have
                // their own builder, and every other type uses the generic builder with the export
                // mode.
                overviewEntry.GeneralRows = tempConnection.ConnectionType == ConnectionType.Contact ? GenerateGeneralContactSectionRows(engine, tempConnection)
                                                                                                   : (tempConnection.ConnectionType == ConnectionType.DataEntry) ? GenerateGeneralDataEntrySectionRows(engine, tempConnection) 
                                                                                                        : (tempConnection.ConnectionType == ConnectionType.PAMAccount) ? GenerateGeneralPamSectionRows(tempConnection) 
                                                                                                            : GenerateGeneralSectionRows(engine, tempConnection, parameters.Mode);
                
                // Connection rows: DataEntry and PAMAccount have dedicated builders, and Contact
                // falls through to the connector export.
                overviewEntry.ConnectionRows = tempConnection.ConnectionType == ConnectionType.DataEntry ? GenerateDataEntrySectionRows(engine, tempConnection, parameters) 
                                                                                                            : (tempConnection.ConnectionType == ConnectionType.PAMAccount) ? GeneratePamSectionRows(engine, tempConnection, parameters) 
                                                                                                                : GenerateConnectionSectionRows(engine, tempConnection, parameters);
                overviewEntry.CustomFieldTable = GenerateCustomFieldSection(engine, tempConnection, parameters);
                // PAM accounts get heartbeat and modification rows. Every other type gets VPN and
                // creation metadata rows.
                overviewEntry.AdditionalInfoRows = tempConnection.ConnectionType == ConnectionType.PAMAccount ? GenerateAdditionalInfoPamSectionRows(tempConnection) : GenerateAdditionalInfoSectionRows(engine, tempConnection, parameters);
                overviewEntry.SubConnectionOverviews = GenerateSubConnectionSection(engine, tempConnection, parameters);

                entries.Add(overviewEntry);
            }

            model.Entries = entries.ToArray();
           
            return model;
        }

        /// <summary>
        /// A folder row is added only when the group differs from the entry name and this is not a
        /// sub-connection, then the description row, then keywords. GenerateKeywords appends to the
        /// same list, so its rows also pass the blank filter.
        /// </summary>
        private static OverviewRow[] GenerateGeneralContactSectionRows(ConnectionEngine engine, Connection connection, bool isSubConnection = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var rows = new List<OverviewRow>();

            if (connection.GroupMain != connection.Name && !isSubConnection)
            {
                rows.Add(new OverviewRow
                {
                    ClassName = "Group",
                    Label = Properties.UIResources.lblFolder,
                    Value = connection.GroupMain,
                });
            }

            var descriptionRow = GenerateDescriptionRow(engine, connection);
            if (descriptionRow != null)
            {
                rows.Add(descriptionRow);
            }

            GenerateKeywords(engine, connection, rows);

            return rows.Where(x => !String.IsNullOrWhiteSpace(x.Value)).ToArray();
        }

        /// <summary>
        /// The website is the first non-empty of DownloadUrl, Url and UrlMain. If DownloadUrl is
        /// empty and Url is set, Url is shown. When all three are empty, the link row has a null
        /// value and is filtered out.
        /// </summary>
        private static OverviewRow[] GenerateGeneralDataEntrySectionRows(ConnectionEngine engine, Connection connection, bool isSubConnection = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var rows = new List<OverviewRow>();

            if (connection.GroupMain != connection.Name && !isSubConnection)
            {
                rows.Add(new OverviewRow
                {
                    ClassName = "Folder",
                    Label = Properties.UIResources.lblFolder,
                    Value = connection.GroupMain,
                });
            }

            var descriptionRow = GenerateDescriptionRow(engine, connection);
            if (descriptionRow != null)
            {
                rows.Add(descriptionRow);
            }

            var url = new[] { connection.DataEntry.DownloadUrl, connection.DataEntry.Url, connection.DataEntry.UrlMain }.FirstOrDefault(x => !string.IsNullOrEmpty(x));

            rows.Add(new OverviewRowHref {
                ClassName = "DescriptionUrl",
                Label = Properties.UIResources.lblWebsite,
                Value = url,
                Href = url,
                ButtonSvg = ImageResources.GetSvgRaw("OpenWeb", Daldevel.Images.ImagePaletteType.Documentation)
            });

            // DateTime.MinValue is treated like no expiration, so the row is skipped.
            if (connection.MetaInformation.Expiration.HasValue && connection.MetaInformation.Expiration.Value != DateTime.MinValue)
            {
                rows.Add(new OverviewRow
                {
                    ClassName = "Expiration",
                    Label = Properties.UIResources.lblExpirationDate,
                    Value = GetRowValueDate(connection.MetaInformation.Expiration),
                });
            }

            GenerateKeywords(engine, connection, rows);

            // The resource and owner rows use the entry's custom label text when it is set,
            // otherwise the default labels.
            rows.Add(new OverviewRow
            {
                ClassName = "MachineName",
                Label = String.IsNullOrEmpty(connection.MetaInformation.ResourceText) ? Properties.UIResources.lblResource : connection.MetaInformation.ResourceText,
                Value = connection.DataEntry.Host,
            });

            rows.Add(new OverviewRow
            {
                ClassName = "Employee",
                Label = String.IsNullOrEmpty(connection.MetaInformation.OwnerText) ? Properties.UIResources.lblOwner : connection.MetaInformation.OwnerText,
                Value = connection.DataEntry.Employee,
            });

            return rows.Where(x => !String.IsNullOrWhiteSpace(x.Value)).ToArray();
        }

        /// <summary>
        /// PAM general rows: a folder row when the group differs from the name, and a provider row.
        /// This builder takes no sub-connection flag.
        /// </summary>
        private static OverviewRow[] GenerateGeneralPamSectionRows(Connection connection)
        {
            var rows = new List<OverviewRow>();

            if (connection.GroupMain != connection.Name)
            {
                rows.Add(new OverviewRow
                {
                    ClassName = "Folder",
                    Label = Properties.UIResources.lblFolder,
                    Value = connection.GroupMain,
                });
            }

            rows.Add(new OverviewRow
            {
                ClassName = "Provider",
                Label = Properties.UIResources.lblProvider,
                Value = connection.PAM.ProviderName,
            });

            return rows.Where(x => !String.IsNullOrWhiteSpace(x.Value)).ToArray();
        }

        /// <summary>
        /// Generic general rows: folder, vault for external repositories, description, expiration
        /// and keywords, with blank rows removed at the end.
        /// </summary>
        private static OverviewRow[] GenerateGeneralSectionRows(ConnectionEngine engine, Connection connection, HtmlExportMode exportMode, bool isSubConnection = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var rows = new List<OverviewRow>();

            if (connection.GroupMain != connection.Name && !isSubConnection)
            {
                var group = connection.GroupMain;

                // In Context mode, variables inside the folder path are resolved against the
                // matching group found in DataSourceEngine, with secrets shown. If no group is
                // found, the raw path is kept.
                if (exportMode == HtmlExportMode.Context && !string.IsNullOrWhiteSpace(group))
                {
                    var groupconnection = EngineCurrencyManager.DataSourceEngine.FindConnectionGroup(group, noDefaultGroup: false);
                    if (groupconnection != null)
                    {
                        group = VariableManager.ReplaceVariables(engine, group, groupconnection, showSecret: true);
                    }
                }

                if (!string.IsNullOrWhiteSpace(group))
                {
                    rows.Add(new OverviewRow
                    {
                        ClassName = "Group",
                        Label = Properties.UIResources.lblFolder,
                        Value = group,
                    });
                }
            }

            if (connection.IsExternalRepository)
            {
                rows.Add(new OverviewRow
                {
                    ClassName = "Vault",
                    Label = Properties.UIResources.lblVault,
                    Value = RepositoryManager.GetRepositoryName(engine, connection.RepositoryID.ToGuid()),
                });
            }

            var descriptionRow = GenerateDescriptionRow(engine, connection);
            if (descriptionRow != null)
            {
                rows.Add(descriptionRow);
            }

            var metaRow = connection.MetaInformation;

            if (metaRow.Expiration.HasValue && metaRow.Expiration.Value != DateTime.MinValue)
            {
                rows.Add(new OverviewRow
                {
                    ClassName = "Expiration",
                    Label = Properties.UIResources.lblExpirationDate,
                    Value = GetRowValueDate(metaRow.Expiration),
                });
            }

            GenerateKeywords(engine, connection, rows);

            return rows.Where(x => !String.IsNullOrWhiteSpace(x.Value)).ToArray();
        }

        /// <summary>
        /// PAM account rows come from the descriptor found by PAM type, subtype and identity
        /// template. Without one, the miss is logged and an empty array returned. These rows are
        /// not filtered for blank values here.
        /// </summary>
        private static OverviewRow[] GeneratePamSectionRows(ConnectionEngine engine, Connection connection, HtmlExportParameters parameters)
        {
            var descriptor = PamTypeManager.Find(engine, connection.PAM.PamType, connection.PAM.ConnectionSubType, connection.PAM.AnyIdentityTemplateID);
            
            if (descriptor != null)
            {
                return descriptor.ExportToHtml(connection, parameters);
            }
            else
            {
                LogManager.LogInfo($"No type descriptor for PAM account {connection.PAM.PamType}-{connection.PAM.ConnectionSubType}-{connection.PAM.AnyIdentityTemplateID}");
                return Array.Empty<OverviewRow>();
            }
        }

        /// <summary>
        /// Same lookup as GeneratePamSectionRows, made against the PAM provider data with the
        /// provider type manager.
        /// </summary>
        private static OverviewRow[] GeneratePamProviderSectionRows(ConnectionEngine engine, Connection connection, HtmlExportParameters parameters)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var descriptor = PamProviderTypeManager.Find(engine, connection.PAMProvider.PamType, connection.PAMProvider.ConnectionSubType, connection.PAMProvider.AnyIdentityTemplateID);

            if (descriptor != null)
            {
                return descriptor.ExportToHtml(connection, parameters);
            }
            else
            {
                LogManager.LogInfo($"No type descriptor for PAM provider {connection.PAMProvider.PamType}-{connection.PAMProvider.ConnectionSubType}-{connection.PAMProvider.AnyIdentityTemplateID}");
                return Array.Empty<OverviewRow>();
            }
        }

        /// <summary>
        /// Adds an out-of-sync warning when the vault reports OutOfSync. It adds a checked-out
        /// notice naming the user of the first checkout whose status is Allowed. An empty or null
        /// checkout list adds nothing.
        /// </summary>
        private static OverviewWarning[] GeneratePamWarnings(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            List<OverviewWarning> warnings = new List<OverviewWarning>();

            if (PamVaultManager.GetSyncStatus(engine, connection) == PamSyncStatus.OutOfSync)
            {
                warnings.Add(new OverviewWarning(String.Empty, Properties.UIResources.lblOutOfSync, WarningStateColor.Warning));
            }

            if (!ArrayUtils.IsNullOrEmpty(connection.PAM.Checkouts))
            {
                var localUserCheckout = connection.PAM.Checkouts.FirstOrDefault(x => x.Status == PamCheckoutStatus.Allowed);
                if (localUserCheckout != null)
                {
                    warnings.Add(new OverviewWarning(String.Format(Properties.UIResources.lblCheckedOutByX, localUserCheckout.UserName), Properties.UIResources.lblCheckedOut, WarningStateColor.Info));
                }
            }

            return warnings.ToArray();
        }

        /// <summary>
        /// Builds a sub-overview for each child and for each sub-connection the engine finds,
        /// concatenated in that order with no duplicate removal. Variables are applied to each one,
        /// but no override is applied, unlike the top-level entries.
        /// </summary>
        private static SubConnectionOverview[] GenerateSubConnectionSection(ConnectionEngine engine, Connection connection, HtmlExportParameters parameters)
        {
            bool isContext = parameters.Mode == HtmlExportMode.Context;
            var subconList = new List<SubConnectionOverview>();

            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var subConnections = new List<Connection>();
            subConnections.AddRange(connection.Children);
            subConnections.AddRange(engine.FindSubConnections(connection));

            foreach (var subconnection in subConnections)
            {
                var subconnectionOverview = new SubConnectionOverview();
                var tempConnection = VariableManager.ApplyVariables(engine, false, isContext, subconnection, 1);
               
                subconnectionOverview.Title = tempConnection.GetNameExpanded(engine);
                subconnectionOverview.SubTitle = ConnectionTypeManager.GetTypeName(engine, tempConnection);
                subconnectionOverview.Image = GetImageFromConnection(engine, tempConnection);
                // The type switch reads the original sub-connection, while rows are built from the
                // variable-applied copy. PAM accounts use the default branch.
                switch (subconnection.ConnectionType)
                {
                    case ConnectionType.Contact:
                        subconnectionOverview.GeneralSubRows = GenerateGeneralContactSectionRows(engine, tempConnection, isSubConnection: true);
                        subconnectionOverview.ConnectionSubRows = GenerateConnectionSectionRows(engine, tempConnection, parameters);
                        break;  
                    case ConnectionType.DataEntry:
                        subconnectionOverview.GeneralSubRows = GenerateGeneralDataEntrySectionRows(engine, tempConnection, isSubConnection: true);
                        subconnectionOverview.ConnectionSubRows = GenerateDataEntrySectionRows(engine, tempConnection, parameters);
                        break;
                    default:
                        subconnectionOverview.GeneralSubRows = GenerateGeneralSectionRows(engine, tempConnection, parameters.Mode, isSubConnection: true);
                        subconnectionOverview.ConnectionSubRows = GenerateConnectionSectionRows(engine, tempConnection, parameters);
                        break;
                }

                // Additional rows always use the generic VPN and metadata builder, whatever the
                // sub-connection's type.
                subconnectionOverview.AdditionalSubRows = GenerateAdditionalInfoSectionRows(engine, tempConnection, parameters);
                subconList.Add(subconnectionOverview);
            }

            return subconList.ToArray();
        }

        /// <summary>
        /// Converts an image to base64 PNG. Any exception is logged and turned into an empty
        /// string.
        /// </summary>
        private static string GetImageToBase64(Daldevel.Drawing.Image image)
        {
            try
            {
                return ImageUtils.ImageToBase64(image, System.Drawing.Imaging.ImageFormat.Png);
            }
            catch (Exception ex)
            {
                LogManager.LogDebug(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the decryption script only when an export password is set, with each %Token%
        /// placeholder replaced by its localized text. Otherwise it returns an empty string.
        /// PrepareTemplates registers the result as the script partial on every call, so a later
        /// export without a password replaces the script left by a password-protected one.
        /// </summary>
        private static string GetJavascript(HtmlExportParameters parameters)
        {
            if (!StringUtils.IsNullOrEmpty(parameters.Password))
            {
                return ManifestManager.GetText("Daldevel.RemoteDesktopManager.Resources.Javascript.jsencryption.js")
                                      .Replace("%PleaseEnterThePassword%", Properties.UIResources.lblPleaseEnterThePassword)
                                      .Replace("%InvalidDecryptionKey%", Properties.UIResources.lblInvalidPassword)
                                      .Replace("%EnterPassword%", Properties.UIResources.lblEnterPassword)
                                      .Replace("%Cancel%", Properties.UIResources.lblCancel)
                                      .Replace("%OK%", Properties.UIResources.lblOk)
                                      .Replace("%BadKey%", Properties.UIResources.lblBadKey)
                                      .Replace("%DecryptionErrorMaybeBadCipher%", Properties.UIResources.lblDecryptionErrorMaybeBadCipher)
                                      .Replace("%DecryptionErrorMaybeBadKey%", Properties.UIResources.lblDecryptionErrorMaybeBadKey)
                                      .Replace("%InvalidKeySizeSpecified%", Properties.UIResources.lblInvalidKeySizeSpecified);
            }

            return string.Empty;
        }
        
        private static Daldevel.Drawing.Image GetLargeImage(ConnectionEngine engine, Connection connection)
        {
            return ImageManager.GetLargeImage(engine, connection);
        }

        /// <summary>
        /// Lists the current user's active access requests for the entry. For each of the four
        /// authorization kinds, the first matching request adds a warning, but only if it has an
        /// expiration date. The expiration is shown in local time.
        /// </summary>
        private static TemporaryAccessWarning[] GetTemporaryAccessWarningMessages(ConnectionEngine engine, Connection connection)
        {
            var actives = TemporaryAccessManager.GetActiveAccessRequests(engine, connection.ID, engine.Context.User.UserID);

            if (actives.Length == 0)
            {
                return Array.Empty<TemporaryAccessWarning>();
            }

            var warns = new List<TemporaryAccessWarning>();

            if (actives.Any(r => r.ResolvedAction == AccessRequestAction.IsAuthorizedToUse))
            {
                var authorized = actives.FirstOrDefault(r => r.ResolvedAction == AccessRequestAction.IsAuthorizedToUse);
                if (authorized != null)
                {
                    if (authorized.AuthorizationExpirationDate.HasValue)
                    {
                        AddWarning(warns, string.Format(Properties.UIResources.lblYouHaveTheRightToUseThisEntryUntilX, FormatManager.FormatDateTime(authorized.AuthorizationExpirationDate.Value.ToLocalTime())), authorized.AuthorizationMessage, authorized.AuthorizedLoggedUserName);
                    }
                }
            }

            if (actives.Any(r => r.ResolvedAction == AccessRequestAction.IsAuthorizedToExecute))
            {
                var authorized = actives.FirstOrDefault(r => r.ResolvedAction == AccessRequestAction.IsAuthorizedToExecute);
                if (authorized != null)
                {
                    if (authorized.AuthorizationExpirationDate.HasValue)
                    {
                        AddWarning(warns, string.Format(Properties.UIResources.lblYouHaveTheRightToExecuteThisEntryUntilX, FormatManager.FormatDateTime(authorized.AuthorizationExpirationDate.Value.ToLocalTime())), authorized.AuthorizationMessage, authorized.AuthorizedLoggedUserName);
                    }
                }
            }

            if (actives.Any(r => r.ResolvedAction == AccessRequestAction.IsAuthorizedToViewCredentials))
            {
                var authorized = actives.FirstOrDefault(r => r.ResolvedAction == AccessRequestAction.IsAuthorizedToViewCredentials);
                if (authorized != null)
                {
                    if (authorized.AuthorizationExpirationDate.HasValue)
                    {
                        AddWarning(warns, string.Format(Properties.UIResources.lblYouHaveTheRightToViewThisEntrysCredentialsUntilX, FormatManager.FormatDateTime(authorized.AuthorizationExpirationDate.Value.ToLocalTime())), authorized.AuthorizationMessage, authorized.AuthorizedLoggedUserName);
                    }
                }
            }

            if (actives.Any(r => r.ResolvedAction == AccessRequestAction.IsAuthorizedToUsePermissionSet))
            {
                var authorized = actives.FirstOrDefault(r => r.ResolvedAction == AccessRequestAction.IsAuthorizedToUsePermissionSet);
                if (authorized != null)
                {
                    if (authorized.AuthorizationExpirationDate.HasValue)
                    {
                        // The permission set warning is added only when the permission set
                        // resolves. A null result drops the warning.
                        var permissionSetName = PermissionSetManager.Get(authorized.AuthorizedPermissionSetID, engine.DataSourceSettings, authorized.PermissionSet);
                        if (permissionSetName != null)
                        {
                            AddWarning(warns, string.Format(Properties.UIResources.lblYouHaveTheXPermissionSetOnThisEntryUntilY, permissionSetName, FormatManager.FormatDateTime(authorized.AuthorizationExpirationDate.Value.ToLocalTime())), authorized.AuthorizationMessage, authorized.AuthorizedLoggedUserName);
                        }
                    }
                }
            }

            // Builds the title from the authorizer and appends the message when present.
            // Authorizer X with message "ok" gives the formatted "authorized by X" text followed
            // by " | ok".
            void AddWarning(List<TemporaryAccessWarning> list, string details, string message, string authorizedBy)
            {
                var title = string.Format(Properties.UIResources.lblAuthorizedByX, authorizedBy);
                if (!String.IsNullOrEmpty(message))
                {
                    title += $" | {message}";
                }

                list.Add(new TemporaryAccessWarning { Title = title, Details = details });
            }

            return warns.ToArray();
        }

        /// <summary>
        /// Loads the report CSS for the current theme and appends "-dark" or "-light" to the
        /// caller's reportID. The GUID is parsed before the suffix is added, since the suffixed
        /// text would no longer parse as a GUID.
        /// </summary>
        private static string GetCssReportContent(ConnectionEngine engine, ref string reportID)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var reportIDGUID = new Guid(reportID);
            string reportPathName;

            if (ThemeManager.Theme == WindowsUITheme.Dark)
            {
                reportPathName = "Daldevel.RemoteDesktopManager.Resources.CSS.black.ExportHtmlStyleBlack.css";
                reportID += "-dark";
            }
            else
            {
                reportPathName = "Daldevel.RemoteDesktopManager.Resources.CSS.ExportHtmlStyle.css";
                reportID += "-light";
            }

            return ReportDescriptor.GetCssText(engine, reportPathName, reportIDGUID, false);
        }

        /// <summary>
        /// Registers InsertRowPartial, which renders an OverviewRow[] argument row by row with the
        /// compiled row templates. A missing, non-array or empty argument writes nothing.
        /// </summary>
        private static void PrepareHandlebarHelpers(IHandlebars hbContext, Dictionary<string, HandlebarsTemplate<object, object>> templateList)
        {
            hbContext.RegisterHelper("InsertRowPartial", (writer, context, parameters) =>
            {
                var x = parameters[0];
                if (!(x is OverviewRow[] overviewRows1 && overviewRows1.Any()))
                {
                    return;
                }

                // Encoding is switched off because each row template returns finished HTML, which
                // would otherwise be escaped a second time. It is switched back on after the last
                // row.
                writer.SuppressEncoding = true;

                // The first matching type check picks the template. Any row that is none of the
                // special types uses the plain "Row" template.
                foreach (var rowToFormat in overviewRows1)
                {
                    string str;
                    if (rowToFormat is OverviewRowHref)
                    {
                        str = templateList["RowHref"](rowToFormat);
                    }
                    else if (rowToFormat is OverviewRowKeyword)
                    {
                        str = templateList["RowKeyword"](rowToFormat);
                    }
                    else if (rowToFormat is OverviewRowPassword)
                    {
                        str = templateList["RowPassword"](rowToFormat);
                    }
                    else if (rowToFormat is OverviewTable)
                    {
                        str = templateList["RowTable"](rowToFormat);
                    }
                    else if (rowToFormat is OverviewRowSpace)
                    {
                        str = templateList["RowSpace"](rowToFormat);
                    }
                    else if (rowToFormat is OverviewRowHtmlDocument)
                    {
                        str = templateList["RowHtmlDocument"](rowToFormat);
                    }
                    else
                    {
                        str = templateList["Row"](rowToFormat);
                    }

                    writer.Write(str);
                }
                writer.SuppressEncoding = false;
            });
        }

        /// <summary>
        /// Compiles the overview templates and registers the named partials once, while the
        /// dictionary is null or empty. Then it registers the theme CSS, font and script partials
        /// again on every call, because they depend on the theme and the parameters.
        /// </summary>
        private static void PrepareTemplates(ConnectionEngine engine, HtmlExportParameters parameters)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            // Generate once only in engine runtime
            if (registeredTemplates is null || registeredTemplates.IsEmpty())
            {
                handlebarOverviewContext = HandlebarsDotNet.Handlebars.Create();
                registeredTemplates = new Dictionary<string, HandlebarsTemplate<object, object>>();

                var specificTemplate = ReportManager.GetResourceContent("Daldevel.RemoteDesktopManager.Resources.Reports.EntryOverview.hbs");

                registeredTemplates.Add("Template", handlebarOverviewContext.Compile(specificTemplate));

                specificTemplate = ReportManager.GetResourceContent("Daldevel.RemoteDesktopManager.Resources.Reports.SealedEntry.hbs");

                registeredTemplates.Add("Sealed", handlebarOverviewContext.Compile(specificTemplate));

                // These three partials are registered by name so the main templates can include
                // them. The row templates below go only into the dictionary used by the helper.
                specificTemplate = ReportManager.GetHandlebarPartialTemplateByName("OverviewTable");
                handlebarOverviewContext.RegisterTemplate("CustomFieldTable", specificTemplate);
                handlebarOverviewContext.Compile(specificTemplate);

                specificTemplate = ReportManager.GetHandlebarPartialTemplateByName("SubConnectionOverview");
                handlebarOverviewContext.RegisterTemplate("SubConnectionOverview", specificTemplate);
                handlebarOverviewContext.Compile(specificTemplate);

                specificTemplate = ReportManager.GetHandlebarPartialTemplateByName("OverviewWarning");
                handlebarOverviewContext.RegisterTemplate("OverviewWarning", specificTemplate);
                handlebarOverviewContext.Compile(specificTemplate);

                registeredTemplates.Add("Row", handlebarOverviewContext.Compile(ReportManager.GetHandlebarPartialTemplateByName("OverviewRow")));
                registeredTemplates.Add("RowHref", handlebarOverviewContext.Compile(ReportManager.GetHandlebarPartialTemplateByName("OverviewRowHref")));
                registeredTemplates.Add("RowKeyword", handlebarOverviewContext.Compile(ReportManager.GetHandlebarPartialTemplateByName("OverviewRowKeyword")));
                registeredTemplates.Add("RowPassword", handlebarOverviewContext.Compile(ReportManager.GetHandlebarPartialTemplateByName("OverviewRowPassword")));
                registeredTemplates.Add("RowSpace", handlebarOverviewContext.Compile(ReportManager.GetHandlebarPartialTemplateByName("OverviewSpace")));
                registeredTemplates.Add("RowTable", handlebarOverviewContext.Compile(ReportManager.GetHandlebarPartialTemplateByName("OverviewTable")));

                registeredTemplates.Add("RowHtmlDocument", handlebarOverviewContext.Compile(ReportManager.GetHandlebarPartialTemplateByName("OverviewRowHtmlDocument")));

                // The helper is registered only in the one-time branch, together with the
                // dictionary it reads from.
                PrepareHandlebarHelpers(handlebarOverviewContext, registeredTemplates);
            }

            // Uses the same report GUID as ExportDataGridView. The theme suffix is added later in
            // GetCssReportContent.
            RegisterCssReport(engine, parameters, "{66079BB7-D174-4E0A-895B-CC9025F52975}");

            handlebarOverviewContext.RegisterTemplate("script", GetJavascript(parameters));
        }

        /// <summary>
        /// Builds the CSS either as an inline style block or, when assets are not embedded, as a
        /// reference to an asset file. It also builds the Open Sans font text, and registers both
        /// on the shared overview context.
        /// </summary>
        private static void RegisterCssReport(ConnectionEngine engine, HtmlExportParameters parameters, string reportID)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var fontText = HtmlAssetManager.GetOpenSansCssFont(parameters.EmbedAsset);
            // GetCssReportContent changes reportID through ref, so the asset name below becomes,
            // for example, the GUID followed by "-dark.css".
            string cssReportContent = HtmlExportManager.GetCssReportContent(engine, ref reportID);
            string cssText;

            if (parameters.EmbedAsset)
            {
                cssText = "<style type=\"text/css\">" + cssReportContent + "</style>";
            }
            else
            {
                cssText = HtmlAssetManager.GetAssetHtmlCss(reportID + ".css", false, cssReportContent);
            }

            HtmlAssetManager.RegisterExternalCss(handlebarOverviewContext, "cssText", cssText);
            HtmlAssetManager.RegisterExternalFont(handlebarOverviewContext, "fontText", fontText);
        }

        /// <summary>
        /// Maps a tagged fixed field to its sensitive property path: Tag 3 gives
        /// "MetaInformation.CustomField3ValueSensitive". An untagged entity gives an empty string.
        /// </summary>
        private static string GetCustomFieldSensitivePropertyPath(CustomFieldEntity customFieldEntity)
        {
            if (customFieldEntity.Tag is int tag)
            {
                return $"MetaInformation.CustomField{tag}ValueSensitive";
            }

            return string.Empty;
        }

        /// <summary>
        /// Picks the copy action that matches the field's Tag, 1 to 5. Any other tag, or no tag,
        /// gives null, which is placed into the entry's button array as is.
        /// </summary>
        private static ActionButton CreateCustomFieldCopyButton(bool canViewSensitiveInformation, CustomFieldEntity customFieldEntity)
        {
            if (customFieldEntity.Tag is int tag)
            {
                switch (tag)
                {
                    case 1: return OverviewRow.CreateCopyButton(canViewSensitiveInformation, ProtocolHandlerExecuteAction.CopyOverviewCustomField1Sensitive);
                    case 2: return OverviewRow.CreateCopyButton(canViewSensitiveInformation, ProtocolHandlerExecuteAction.CopyOverviewCustomField2Sensitive);
                    case 3: return OverviewRow.CreateCopyButton(canViewSensitiveInformation, ProtocolHandlerExecuteAction.CopyOverviewCustomField3Sensitive);
                    case 4: return OverviewRow.CreateCopyButton(canViewSensitiveInformation, ProtocolHandlerExecuteAction.CopyOverviewCustomField4Sensitive);
                    case 5: return OverviewRow.CreateCopyButton(canViewSensitiveInformation, ProtocolHandlerExecuteAction.CopyOverviewCustomField5Sensitive);
                }
            }

            return null;
        }
    }
}
