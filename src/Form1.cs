/*
 * Holds the dialog's code-behind plus two members that Program.Main also uses: the minimum SSRef
 * constant and the routine that places a command on a device's queue. The constructor keeps the
 * command-line arguments, and temp runs the whole reset flow on them. That flow first refuses
 * clean boot for listed device, family, model and OS combinations, then parses the SSRef argument
 * and requires it to reach the minimum. It then refuses disconnected devices, asks for
 * confirmation on clean or busy resets, and builds a small XML Boot command that it hands to
 * writeMessageToIQueue. Cancel closes the form.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;


namespace SmartSystemsDeviceResetTool
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Compared with the parsed SSRef both here and in Program.Main, and a value of exactly
        /// 3.40 passes because both tests use &gt;=. The user-facing messages write 3.40 out as
        /// literal text, so they do not follow this constant if it changes.
        /// </summary>
        internal const double MINIMUM_SS_REF = 3.40; /* this is the minimum version of SSRef that supports the FirstBootType functionality */

        /// <summary>
        /// Positional command-line arguments in the order given in Program.Main: address, reset
        /// type, connection state, device type, family, model, then the optional SSRef and OS
        /// version.
        /// </summary>
        private string[] args;

        public Form1(string[] startArgs)
        {
            // Stored as given with no length check, so temp's need for at least six elements rests
            // on whoever builds the form.
            args = startArgs;
            InitializeComponent();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
        }

        private void Form1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reads indices 0 to 5 without checking, so fewer than six arguments throw
        /// IndexOutOfRangeException; indices 6 and 7 are read only after length tests. The method
        /// returns early at the first refusal or declined confirmation.
        /// </summary>
        private void temp()
        {
            string deviceAddress = args[0];

            string aType = args[1]; /* Clean/Warm */
            string aConnectionState = args[2]; /* online / disconnected */
            string dt = args[3]; /* computer, cradle, c, etc */
            string dc = args[4]; /* family /computer type */
            string mt = args[5]; /* model type ie. 751, 730, etc */

            // Only a case-insensitive "clean" triggers the support checks; any other reset type
            // skips them and goes straight to the SSRef test, and is later sent exactly as typed.
            if (aType.ToLower() == "clean")
            {
                bool unsupportedCleanBootDevice = false;

                // For device type "c", these pairs are refused: family k with a model beginning 30
                // or 31, n with model 2, and v with model 60. Model matching is case-sensitive.
                if (dt.ToLower() == "c")
                {
                    if (dc.ToLower() == "k")
                    {
                        if (mt.StartsWith("30") || mt.StartsWith("31"))
                            unsupportedCleanBootDevice = true;
                    }
                    else if(dc.ToLower() == "n")
                    {
                        if (mt == "2")
                            unsupportedCleanBootDevice = true;
                    }
                    else if(dc.ToLower() == "v")
                    {
                        if (mt == "60")
                            unsupportedCleanBootDevice = true;
                    }
                }
                else if (dt.ToLower() == "computer")
                {
                    // Only the 7xx computer family is inspected, and the OS version in args[7]
                    // decides. Other families and other device types fall through as supported.
                    if (dc.ToLower() == "7xx")
                    {
                        if (args.Length < 8)
                        {
                            /* missing MTOS version */
                            unsupportedCleanBootDevice = true;
                        }
                        else
                        {

                            string mtos = args[7].ToLower();

                            if (mtos.StartsWith("wm"))
                            {
                                // Tested by name because stripping "wm" from "wm2003" leaves
                                // "2003", which would parse to 2003 and clear the 5.0 threshold.
                                if (mtos == "wm2003")
                                    unsupportedCleanBootDevice = true;
                                else
                                {
                                    try
                                    {
                                        // Drops the two-letter prefix, so "wm6.1" becomes 6.1 and
                                        // is allowed. A bare "wm" leaves an empty string, which
                                        // throws and lands in the catch as unsupported.
                                        string wmTemp = mtos.Substring(2);
                                        System.Globalization.CultureInfo installedCulture = System.Globalization.CultureInfo.InstalledUICulture;
                                        // The clone is a writable copy, so the decimal separator
                                        // can be forced to "." and "6.1" parses the same where the
                                        // culture uses a comma, without altering the shared
                                        // culture object.
                                        System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)installedCulture.NumberFormat.Clone();
                                        nfi.NumberDecimalSeparator = ".";
                                        double wmValue = Convert.ToDouble(wmTemp, nfi);
                                        if (wmValue < 5.0)
                                            unsupportedCleanBootDevice = true;
                                    }
                                    catch
                                    {
                                        unsupportedCleanBootDevice = true;
                                    }
                                }
                            }
                            else if(mtos.StartsWith("wince"))
                            {
                                try
                                {
                                    // Drops "wince", so "wince5.0" gives 5.0, which is not below
                                    // 5.0 and is allowed, while "wince4.2" gives 4.2 and is
                                    // refused.
                                    string wceTemp = mtos.Substring(5);
                                    System.Globalization.CultureInfo installedCulture = System.Globalization.CultureInfo.InstalledUICulture;
                                    System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)installedCulture.NumberFormat.Clone();
                                    nfi.NumberDecimalSeparator = ".";
                                    double wceValue = Convert.ToDouble(wceTemp, nfi);
                                    if(wceValue < 5.0)
                                        unsupportedCleanBootDevice = true;
                                }
                                catch
                                {
                                    unsupportedCleanBootDevice = true;
                                }
                            }
                            else
                                unsupportedCleanBootDevice = true;
                        }
                    }
                }

                // Reported as information, and the method stops before the SSRef is read, so no
                // command is sent.
                if(unsupportedCleanBootDevice)
                {
                    MessageBox.Show("This device does not support the clean boot option.", "Clean Boot Not Supported", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }

            // Zero doubles as the "unknown" marker: it stays 0 when args[6] is absent or when
            // neither parse succeeds, and the final else branch tests for it.
            double ssRef = 0;

            if (args.Length >= 7)
            {
                /* ssref was included in the script.  use it if it is valid */
                string temp = args[6];

                try
                {
                    System.Globalization.CultureInfo installedCulture = System.Globalization.CultureInfo.InstalledUICulture;
                    System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)installedCulture.NumberFormat.Clone();
                    nfi.NumberDecimalSeparator = ".";

                    // A plain value such as "3.40" parses here, while a value with two dots such
                    // as "3.40.1" throws and moves to the fallback.
                    ssRef = Convert.ToDouble(temp, nfi);
                }
                catch
                {
                    /* failed maybe decimal was wrong.  strip off decimal and try again */
                    try
                    {
                        // Keeps the first two dot-separated pieces, so "3.40.1" becomes "3.40" and
                        // parses to 3.40. A value with no dot has no parts[1], so the indexer
                        // throws and the inner catch leaves ssRef at 0. An empty argument ends the
                        // same way.
                        string[] parts = temp.Split(".".ToCharArray());
                        string ssRefTemp = parts[0] + "." + parts[1];
                        System.Globalization.CultureInfo installedCulture = System.Globalization.CultureInfo.InstalledUICulture;
                        System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)installedCulture.NumberFormat.Clone();
                        nfi.NumberDecimalSeparator = ".";

                        ssRef = Convert.ToDouble(ssRefTemp, nfi);
                    }
                    catch
                    {
                        /* fail silently */
                    }
                }
            }


            // Everything that contacts the device sits behind this test. "3.4" also passes, while
            // "3.39" goes to the else branch.
            if (ssRef >= MINIMUM_SS_REF)
            {


                    // Runs before any confirmation, so the user is never asked to approve a reset
                    // that cannot be delivered. Words are compared case-insensitively, and the
                    // codes "0" and "5" only exactly.
                    if (aConnectionState.ToLower() == "offline" || aConnectionState.ToLower() == "disconnected" || aConnectionState == "0" || aConnectionState == "5")
                    {
                        MessageBox.Show("The device is currently disconnected and cannot be reset remotely.", "Device is Disconnected", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    if (aType.ToLower() == "clean")
                    {
                        /* warm boot can be done without confirmation */

                        DialogResult result = MessageBox.Show("Warning: Clean booting will erase all installed applications and user settings.  Are you sure you wish to clean boot this device?", "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                        // MessageBoxDefaultButton.Button2 makes No the default, so pressing Enter
                        // cancels; only an explicit Yes goes on.
                        if(result != DialogResult.Yes)
                            return;
                    }
                    
                    // Busy is detected by a case-insensitive substring or the exact code "4". A
                    // clean boot on a busy device therefore needs two separate Yes answers.
                    if(aConnectionState.ToLower().Contains("busy") || aConnectionState == "4")
                    {
                        DialogResult result = MessageBox.Show("The device is currently busy.  If it is in the middle of an upgrade, resetting could lead to undesirable results.  Proceed at your own risk.  Are you sure you wish to reset this device?", "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (result != DialogResult.Yes)
                            return;
                    }

                    /* call reset on the specified client */
                    XmlDocument doc = new XmlDocument();

                    // Builds Subsystem Name="SS_Client" containing Group Name="Command" containing
                    // Field Name="Boot". The subsystem is appended to the document first, so it is
                    // the root element.
                    XmlElement subsystem = doc.CreateElement("Subsystem");
                    XmlAttribute subsystemAttrib = doc.CreateAttribute("Name");
                    subsystemAttrib.Value = "SS_Client";

                    subsystem.Attributes.Append(subsystemAttrib);

                    doc.AppendChild(subsystem);

                    XmlElement group = doc.CreateElement("Group");
                    XmlAttribute groupAttrib = doc.CreateAttribute("Name");
                    groupAttrib.Value = "Command";

                    group.Attributes.Append(groupAttrib);
                    subsystem.AppendChild(group);

                    XmlElement field = doc.CreateElement("Field");
                    XmlAttribute fieldAttrib = doc.CreateAttribute("Name");
                    fieldAttrib.Value = "Boot";

                    field.Attributes.Append(fieldAttrib);
                    // The reset type is inserted with its original casing, for example "Clean" or
                    // "Warm". InnerText escapes any markup characters.
                    field.InnerText = aType;

                    group.AppendChild(field);

                    // Serialises the whole tree as one string, with no XML declaration because
                    // none was created.
                    string msg = doc.OuterXml;

                    // Sent to the address from args[0] with the action "Set". Any failure is
                    // reported inside writeMessageToIQueue, and this method returns normally
                    // either way.
                    Form1.writeMessageToIQueue(msg, deviceAddress, "Set");

            }
            else
            {
                /* unsupported device or ssref failed */
                if (ssRef == 0)
                {
                    // Zero means no usable SSRef was found, so this text calls it undetermined
                    // rather than showing 0.00. Nonzero values use the else branch, where f2
                    // formatting turns 3.3 into "3.30".
                    MessageBox.Show("The SmartSystems Reference Client (SSRef) could not be determined for this device, indicating that it is older than 3.40.\r\nThe SSRef must be at least 3.40 to support a remote device reset.", "Invalid Reference Client", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                    MessageBox.Show("The SmartSystems Reference Client (SSRef) version of the device must be at least 3.40 to support a remote device reset.\r\nThe SSRef on this device is " + ssRef.ToString("f2") + ".", "Invalid Reference Client", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Sends one message to the given destination's queue. A failure is shown to the user, so
        /// a command that wasn't queued doesn't pass for one that was.
        /// </summary>
        internal static void writeMessageToIQueue(string message, string destination, string action)
        {
            // Declared outside the try so the finally block can release it even when the write
            // throws. It stays null if the constructor itself fails.
            IntermecNotifications.CServerEventsClass connection = null;

            try
            {
                connection = new IntermecNotifications.CServerEventsClass();

                connection.WriteToIQueueRequested(message, destination, action);
            }
            catch (Exception ex)
            {
                // Covers failures from both creating the COM object and the write, with the
                // exception text appended to the message.
                MessageBox.Show("The reset command could not be sent to the device.\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Releases the COM object on every path, including when the write throws; an
                // object that is not a COM object has nothing to release.
                if (connection != null && System.Runtime.InteropServices.Marshal.IsComObject(connection))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(connection);
            }
        }
    }
}
