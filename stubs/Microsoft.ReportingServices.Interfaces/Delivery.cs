// Stand-in for the delivery types of the report server's Microsoft.ReportingServices.Interfaces
// assembly (Setting, ValidValue, Extension, Notification, Report, RenderedOutputFile,
// IDeliveryExtension, IDeliveryReportServerInformation), written from the calls the
// e-mail delivery extension makes. Notification and Report are filled in by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.ReportingServices.Interfaces
{
    /// <summary>A name/value pair offered in a list of valid values of a setting.</summary>
    [Serializable]
    public class ValidValue
    {
        public string Label { get; set; }
        public string Value { get; set; }
    }

    /// <summary>A setting of an extension: its definition, its value and a validation error.</summary>
    [Serializable]
    public class Setting
    {
        private readonly List<ValidValue> m_validValues = new List<ValidValue>();

        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Value { get; set; }
        public string Field { get; set; }
        public string Error { get; set; }
        public bool ReadOnly { get; set; }
        public bool Required { get; set; }
        public bool IsPassword { get; set; }

        public ValidValue[] ValidValues
        {
            get { return m_validValues.ToArray(); }
        }

        public void AddValidValue(string label, string val)
        {
            m_validValues.Add(new ValidValue { Label = label, Value = val });
        }
    }

    /// <summary>An extension installed on the report server (e.g. a rendering extension).</summary>
    public class Extension
    {
        public Extension(string name, string localizedName, bool visible)
        {
            Name = name;
            LocalizedName = localizedName;
            Visible = visible;
        }

        public string Name { get; private set; }
        public string LocalizedName { get; private set; }
        public bool Visible { get; private set; }
    }

    /// <summary>One stream of a rendered report (the report itself, its style sheet, its images).</summary>
    public class RenderedOutputFile
    {
        public RenderedOutputFile(string fileName, string type, Stream data, Encoding encoding, string extension)
        {
            FileName = fileName;
            Type = type;
            Data = data;
            Encoding = encoding;
            Extension = extension;
        }

        public string FileName { get; private set; }
        public string Type { get; private set; }
        public Stream Data { get; private set; }
        public Encoding Encoding { get; private set; }
        public string Extension { get; private set; }
    }

    /// <summary>The report a notification is about; the host renders it.</summary>
    public abstract class Report
    {
        public abstract string Name { get; }
        public abstract string URL { get; }
        public abstract DateTime Date { get; }
        public abstract RenderedOutputFile[] Render(string renderFormat, string deviceInfo);
    }

    /// <summary>A subscription's notification handed by the host to a delivery extension.</summary>
    public abstract class Notification
    {
        public abstract string Owner { get; }
        public abstract Setting[] UserData { get; }
        public abstract Report Report { get; }
        public abstract string Status { get; set; }
        public abstract bool Retry { get; set; }
        public abstract void Save();
    }

    /// <summary>What the report server tells a delivery extension about itself.</summary>
    public interface IDeliveryReportServerInformation
    {
        Extension[] RenderingExtension { get; }
        Setting[] ServerSettings { get; }
    }

    /// <summary>A delivery extension (e-mail, file share, ...).</summary>
    public interface IDeliveryExtension : IExtension
    {
        bool Deliver(Notification notification);
        Setting[] ExtensionSettings { get; }
        Setting[] ValidateUserData(Setting[] settings);
        bool IsPrivilegedUser { set; }
        IDeliveryReportServerInformation ReportServerInformation { set; }
    }
}
