/*
 * Keeps a custom field's value in one of two properties, chosen by the hidden flag: the sensitive
 * one when hidden, the plain one otherwise. The setter and the getter both read the flag at call
 * time, so the flag must be set before the value.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A custom field of an entry: a hidden field keeps its value as sensitive.
    /// </summary>
    public class CustomFieldEntity
    {
        public CustomFieldEntity()
        {
        }

        public CustomFieldEntity(bool hidden, string title, string value, CustomFieldType type, string tag)
        {
            this.CustomFieldHidden = hidden;
            this.CustomFieldTitle = title;
            this.CustomFieldType = type;
            this.Tag = tag;
            // Runs after the hidden flag is set so the value lands in the right property; with
            // hidden true, the value goes to CustomFieldValueSensitive and CustomFieldValue stays
            // null.
            this.SetCustomFieldValueOrSensitive(value);
        }

        public bool CustomFieldHidden { get; set; }

        public string CustomFieldTitle { get; set; }

        public CustomFieldType CustomFieldType { get; set; }

        public string CustomFieldValue { get; set; }

        public string CustomFieldValueSensitive { get; set; }

        public object Tag { get; set; }

        public void SetCustomFieldValueOrSensitive(string value)
        {
            if (this.CustomFieldHidden)
            {
                this.CustomFieldValueSensitive = value;
            }
            else
            {
                this.CustomFieldValue = value;
            }
        }

        /// <summary>
        /// Changing CustomFieldHidden after a set makes this read the other property; the stored
        /// value is not moved across.
        /// </summary>
        public string GetCustomFieldValueOrSensitive() => this.CustomFieldHidden ? this.CustomFieldValueSensitive : this.CustomFieldValue;
    }
}
