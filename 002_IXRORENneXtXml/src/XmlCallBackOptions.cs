namespace IXROREN.neXt.Xml;
using IXROREN.neXt.Interfaces;

/// <summary>
/// Options that can be used with the XmlSerilizationCallbackController
/// </summary>
public class XmlCallBackOptions : IXmlCallBackOptions {
    /// <summary>
    /// Enable the backrefenrecing of targets which cause the callbacks to be in the olversized xml file
    /// </summary>
    public bool EnableCallbacks { get; private set; }
    /// <summary>
    /// Serialize the IDs of the targets together with the callbacks in order to save space when storing the callbacks in an external file and reducing the ammount of data in collections
    /// </summary>
    public bool SerializeID { get; private set; }
    /// <summary>
    /// Serialize targets (which the callbacks reference)
    /// </summary>
    public bool SerializeTarget { get; private set; } = true;

    public XmlSerilizationPurpose XmlSerilizationPurpose { get; private set; }

    public XmlCallBackOptions() { }
    public XmlCallBackOptions(XmlSerilizationPurpose purpose) {
        XmlSerilizationPurpose = purpose;
        switch (purpose) {
            case XmlSerilizationPurpose.Export:
                EnableCallbacks = true;
                SerializeTarget = true;
                SerializeID = false;
                break;
            case XmlSerilizationPurpose.Cloning:
                EnableCallbacks = true;
                SerializeTarget = true;
                SerializeID = true;
                break;
        }
    }
    public XmlCallBackOptions WithCallbacks() { EnableCallbacks = true; return this; }
    public XmlCallBackOptions WithIDs() { EnableCallbacks = true; SerializeID = true; return this; }
    public XmlCallBackOptions WithoutTargets() { SerializeTarget = false; EnableCallbacks = true; return this; }
}
