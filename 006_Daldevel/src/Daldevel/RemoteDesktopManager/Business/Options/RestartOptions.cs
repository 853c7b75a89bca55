/*
 * Keeps the data source location as it stands in the current options, in a form that can be
 * serialized. Its string form is that XML text. Any XML elements the class does not map are kept
 * in UnknownProperties, so they can be written back out.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    [Serializable]
    [XmlSerializerAssembly("Services.XmlSerializers")]
    public class RestartOptions
    {
		public RestartOptions()
		{
			this.DataSourceLocation = OptionManager.Options.DataSourceLocation;
        }

		/// <summary>
		/// Each read builds a new instance, so it holds the options as they are at that moment and
		/// is never cached.
		/// </summary>
		public static RestartOptions Current => new RestartOptions();

		public DataSourceLocation DataSourceLocation { get; set; }

		[XmlAnyElement]
		public XmlElement[] UnknownProperties { get; set; }

		public override string ToString()
		{
			return SerializationManager.SaveObjectToString(this);
		}
	}
}
