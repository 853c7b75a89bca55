using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Services.Managers;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class HtmlExportManager
    {
        /// <summary>
        /// The warnings at the top of an entry's overview: those of a privileged account (out of sync, checked out).
        /// </summary>
        private static OverviewWarning[] GenerateWarnings(ConnectionEngine engine, Connection connection, HtmlExportParameters parameters)
        {
            if (connection?.ConnectionType != ConnectionType.PAMAccount)
            {
                return Array.Empty<OverviewWarning>();
            }

            return GeneratePamWarnings(engine, connection);
        }

        /// <summary>
        /// The row of the entry's keywords, when it has some.
        /// </summary>
        private static void GenerateKeywords(ConnectionEngine engine, Connection connection, List<OverviewRow> rows)
        {
            var keywords = TagManager.GetTags(connection.MetaInformation.Keywords).Select(keyword => keyword.Name).ToArray();

            if (keywords.Length != 0)
            {
                rows.Add(new OverviewRowKeyword
                {
                    ClassName = "Keywords",
                    Label = Properties.UIResources.lblKeywords,
                    Value = string.Join(" ", keywords),
                    Keywords = keywords,
                });
            }
        }
    }
}
