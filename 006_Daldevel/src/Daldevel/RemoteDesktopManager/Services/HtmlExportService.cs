/*
 * Produces HTML export strings and table or date fragments for IHtmlExportService callers, mostly
 * by forwarding to the static HtmlExportManager. Two members are answered here instead: a fixed
 * black button colour and a date formatter built on FormatManager.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using Business;
	using Daldevel.RemoteDesktopManager.Managers;

	public class HtmlExportService: IHtmlExportService
	{
		public string ServiceName => "HtmlExportService";

		public Daldevel.Drawing.Color ActionButtonColor => Daldevel.Drawing.Color.Black;

		public string Export(ConnectionEngine engine, List<Connection> connections, string title, HtmlExportParameters parameters) => HtmlExportManager.Export(engine, connections, title, parameters);

		public string ExportDataGridView(ConnectionEngine engine, DataGridViewTemplateModel model) => HtmlExportManager.ExportDataGridView(engine, model);

		public string GetImageFromConnection(ConnectionEngine engine, Connection connection) => HtmlExportManager.GetImageFromConnection(engine, connection);

		public string GetRowTable(string[] cols, string[][] rows, bool showWhenNoData = false) => HtmlExportManager.GetRowTable(cols, rows, showWhenNoData);

		public string GetRowValueDate(DateTime? dateTime, bool longDateFormat = false) => HtmlExportManager.GetRowValueDate(dateTime, longDateFormat);

		public string GetRowValueDateAgo(DateTime? dateTime, bool isUtc, bool addSuffix) => HtmlExportManager.GetRowValueDateAgo(dateTime, isUtc, addSuffix);

		public string ImageToBase64WithHtmlTag(Daldevel.Drawing.Image image) => HtmlExportManager.ImageToBase64WithHtmlTag(image);

		/// <summary>
		/// A null date gives an empty string. Otherwise the date is formatted with the pattern
		/// FormatManager.GetDateFormat returns for false, in the current culture because no format
		/// provider is given.
		/// </summary>
		public string ToDateString(DateTime? dateTime) => dateTime == null ? string.Empty : dateTime.Value.ToString(FormatManager.GetDateFormat(false));

		/// <summary>
		/// Returns nothing, so its output can reach the caller only through the StringBuilder
		/// passed in.
		/// </summary>
		public void WriteItemContentEnd(StringBuilder div) => HtmlExportManager.WriteItemContentEnd(div);

		public void WriteItemContentStart(string htmlStyleName, StringBuilder div) => HtmlExportManager.WriteItemContentStart(htmlStyleName, div);
	}
}
