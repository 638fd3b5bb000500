/*
 * Entry point that performs a remote device reset from command-line arguments and talks to the
 * user only through message boxes. It stops when fewer than six arguments arrive, and it refuses
 * clean boot for listed device, family, model and OS combinations. It then parses the optional
 * SSRef and requires it to reach Form1.MINIMUM_SS_REF. Past those gates it refuses disconnected
 * devices, asks for confirmation on clean or busy resets, and builds an XML Boot command that
 * Form1.writeMessageToIQueue places on the device's queue. Form1.temp holds the same sequence of
 * checks.
 */
using System;
using System.Windows.Forms;


/*
 * This program can be called from SmartSystems to change whether a device is to be
 * warm or clean booted on next startup if it is connected.
 * 
 */
namespace SmartSystemsDeviceResetTool
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args) {
            // Both settings must be made before any window is created, including the message boxes
            // below. SetCompatibleTextRenderingDefault throws once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            /* example cmdline:  
             * "resettool.exe <Name> <resetType> <connectionState> <Device Type> <Device Compatibility Mode> <Machine Type> <SSRef (may be blank)> <Client SW version (MTOS/Shell - may be blank)>"
             * 
             * 
             * where resetType is:  Clean / Warm (may not be overridden)
             * where connectionState:  Online / Offline
             * where Device Type is:  Cradle / Computer / Docking
             * where Family Name is:  751 / ...
             *                        730 / etc.
             */

            if(args.Length < 6)
            {
                /* no point, the device reset utility must be launched from SmartSystems */
                MessageBox.Show("This utility must be launched as part of SmartSystems.  Please right click on the desired device and use the Northwind Power Tools submenu.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Ending here with fewer than six arguments is what lets the reads of args[0] to
                // args[5] below go unchecked.
                return;
            }

            // Arguments are positional. The seventh and eighth (SSRef and OS version) are optional
            // and are read only after length checks.
            string deviceAddress = args[0];

            string aType = args[1]; /* Clean/Warm */
            string aConnectionState = args[2]; /* online / disconnected */
            string dt = args[3]; /* computer, cradle, c, etc */
            string dc = args[4]; /* family /computer type */
            string mt = args[5]; /* model type ie. 751, 730, etc */

            // Case-insensitive, so "Clean" and "CLEAN" both get the support checks. Any other
            // value skips them as well as the clean-boot confirmation.
            if (aType.ToLower() == "clean")
            {
                bool unsupportedCleanBootDevice = false;

                // Device type "c" is judged only by family and model. Family k with models
                // beginning 30 or 31, n with model 2, and v with model 60 are refused, and
                // everything else passes.
                if (dt.ToLower() == "c")
                {
                    if (dc.ToLower() == "k")
                    {
                        if (mt.StartsWith("30") || mt.StartsWith("31"))
                            unsupportedCleanBootDevice = true;
                    }
                    else if (dc.ToLower() == "n")
                    {
                        if (mt == "2")
                            unsupportedCleanBootDevice = true;
                    }
                    else if (dc.ToLower() == "v")
                    {
                        if (mt == "60")
                            unsupportedCleanBootDevice = true;
                    }
                }
                else if (dt.ToLower() == "computer")
                {
                    // For device type "computer" only the 7xx family is inspected, and it needs
                    // the OS version in args[7]. With seven or fewer arguments the device counts
                    // as unsupported.
                    if (dc.ToLower() == "7xx")
                    {
                        if (args.Length < 8)
                        {
                            /* missing MTOS version */
                            unsupportedCleanBootDevice = true;
                        }
                        else
                        {
                            // Lowercased so the prefixes "wm" and "wince" match however the caller
                            // cased them.
                            string mtos = args[7].ToLower();

                            // Only OS strings beginning with wm or wince can qualify; any other
                            // string is unsupported.
                            if (mtos.StartsWith("wm"))
                            {
                                // Rejected by name because the numeric path would read "2003" as
                                // 2003, far above the 5.0 limit.
                                if (mtos == "wm2003")
                                    unsupportedCleanBootDevice = true;
                                else
                                {
                                    try
                                    {
                                        // The rest after the prefix must be a plain number with
                                        // "." as separator. "wm5.0" passes, while "wm" or
                                        // "wm6.5.3" throw and count as unsupported.
                                        string wmTemp = mtos.Substring(2);
                                        System.Globalization.CultureInfo installedCulture = System.Globalization.CultureInfo.InstalledUICulture;
                                        // A writable clone with "." as the decimal separator makes
                                        // parsing independent of the installed culture's own
                                        // separator.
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
                            else if (mtos.StartsWith("wince"))
                            {
                                try
                                {
                                    // Same rule for the CE prefix: "wince6.0" gives 6.0 and
                                    // passes, "wince4.2" gives 4.2 and is refused, and a rest that
                                    // cannot be parsed counts as unsupported.
                                    string wceTemp = mtos.Substring(5);
                                    System.Globalization.CultureInfo installedCulture = System.Globalization.CultureInfo.InstalledUICulture;
                                    System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)installedCulture.NumberFormat.Clone();
                                    nfi.NumberDecimalSeparator = ".";
                                    double wceValue = Convert.ToDouble(wceTemp, nfi);
                                    if (wceValue < 5.0)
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

                // Stops before the SSRef is examined, so an unsupported clean boot is reported
                // even when the SSRef would also fail.
                if (unsupportedCleanBootDevice)
                {
                    MessageBox.Show("This device does not support the clean boot option.", "Clean Boot Not Supported", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }

            // Zero serves as the "not found" value that the final else branch tests for.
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

                    // The first attempt takes the whole argument as one number, so "3.40" gives
                    // 3.40.
                    ssRef = Convert.ToDouble(temp, nfi);
                }
                catch
                {
                    /* failed maybe decimal was wrong.  strip off decimal and try again */
                    try
                    {
                        // Fallback for values with extra dots: "3.41.2" is cut to "3.41". With no
                        // dot, parts[1] is out of range, the inner catch swallows the error, and
                        // ssRef stays 0.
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


            // Values without decimals still compare correctly: "4" parses to 4.0 and passes, while
            // "3.39" fails and its value appears in the message below.
            if (ssRef >= Form1.MINIMUM_SS_REF)
            {


                    // Any of these four states stops the run before the confirmations. Words are
                    // matched case-insensitively, and the codes "0" and "5" only exactly.
                    if (aConnectionState.ToLower() == "offline" || aConnectionState.ToLower() == "disconnected" || aConnectionState == "0" || aConnectionState == "5")
                    {
                        MessageBox.Show("The device is currently disconnected and cannot be reset remotely.", "Device is Disconnected", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    if (aType.ToLower() == "clean")
                    {
                        /* warm boot can be done without confirmation */

                        DialogResult result = MessageBox.Show("Warning: Clean booting will erase all installed applications and user settings.  Are you sure you wish to clean boot this device?", "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                        // No is the default button, so only an explicit Yes continues.
                        if(result != DialogResult.Yes)
                            return;
                    }
                    
                    // Independent of the reset type, so a busy device gets this prompt for warm
                    // boots too, and after the clean-boot prompt for clean ones.
                    if(aConnectionState.ToLower().Contains("busy") || aConnectionState == "4")
                    {
                        DialogResult result = MessageBox.Show("The device is currently busy.  If it is in the middle of an upgrade, resetting could lead to undesirable results.  Proceed at your own risk.  Are you sure you wish to reset this device?", "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (result != DialogResult.Yes)
                            return;
                    }


                    /* call reset on the specified client */
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

                    // The tree nests Subsystem SS_Client, then Group Command, then Field Boot
                    // holding the reset type. The subsystem is appended to the document first, so
                    // it becomes the root.
                    System.Xml.XmlElement subsystem = doc.CreateElement("Subsystem");
                    System.Xml.XmlAttribute subsystemAttrib = doc.CreateAttribute("Name");
                    subsystemAttrib.Value = "SS_Client";

                    subsystem.Attributes.Append(subsystemAttrib);

                    doc.AppendChild(subsystem);

                    System.Xml.XmlElement group = doc.CreateElement("Group");
                    System.Xml.XmlAttribute groupAttrib = doc.CreateAttribute("Name");
                    groupAttrib.Value = "Command";

                    group.Attributes.Append(groupAttrib);
                    subsystem.AppendChild(group);

                    System.Xml.XmlElement field = doc.CreateElement("Field");
                    System.Xml.XmlAttribute fieldAttrib = doc.CreateAttribute("Name");
                    fieldAttrib.Value = "Boot";

                    field.Attributes.Append(fieldAttrib);
                    // aType is sent with the caller's casing rather than normalised.
                    field.InnerText = aType;

                    group.AppendChild(field);

                    // One string with no XML declaration, because none was added to the document.
                    string msg = doc.OuterXml;

                    // Failures are shown by writeMessageToIQueue itself, and Main ends after this
                    // call whether or not the command was queued.
                    Form1.writeMessageToIQueue(msg, deviceAddress, "Set");

            }
            else
            {
                /* unsupported device or ssref failed */
            if (ssRef == 0)
            {
                // An SSRef of 0 covers a missing, blank or unparsable argument. A nonzero value
                // below the minimum is shown with two decimals, so "3.3" reads 3.30.
                MessageBox.Show("The SmartSystems Reference Client (SSRef) could not be determined for this device, indicating that it is older than 3.40.\r\nThe SSRef must be at least 3.40 to support a remote device reset.", "Invalid Reference Client", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
                MessageBox.Show("The SmartSystems Reference Client (SSRef) version of the device must be at least 3.40 to support a remote device reset.\r\nThe SSRef on this device is " + ssRef.ToString("f2") + ".", "Invalid Reference Client", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
