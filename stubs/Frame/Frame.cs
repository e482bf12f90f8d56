// Stand-in for an FDT frame application: it sets up the Modbus communication DTM as a frame does, adds
// child devices, acts for their device DTMs (connect, read and write registers, disconnect, scan, going
// offline), opens the DTM's windows through IDtmActiveXControl.Init, shows user dialogs and closes a window
// on the kernel's close request. Commands come from the command line and standard input; what comes back
// is printed and shown in the frame's window.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ABBCMFDTComponentNet;
using DRAVEVIO.COMDTM.MODBUS;
using DRAVEVIOFdtINet;
using Jigfdt.Fdt100;

namespace ModbusFrame
{
    public class Frame : Form, Jigfdt.Fdt100.IFdtContainer, IFdtDialog, IFdtCommunicationEvents, IDtmScanEvents
    {
        public const string Usage = "usage: Frame.exe --port PATH [--child TAG:ADDRESS]... [--lang LCID]\n" +
            "commands: child TAG ADDRESS | connect TAG | read TAG REGISTER COUNT | write TAG REGISTER VALUE |\n" +
            "          writes TAG REGISTER VALUE... | status TAG | disconnect TAG | scan FIRST LAST | offline |\n" +
            "          monitor | address | children | quit";

        public readonly cSerialCommDTMMain Dtm;
        public readonly cSerialCommDTMChannel Channel;
        /// <summary>Every line the frame prints, for whoever drives it.</summary>
        public readonly BlockingCollection<string> Output = new BlockingCollection<string>();

        private readonly Dictionary<string, Form> windows = new Dictionary<string, Form>();
        private readonly TextBox log = new TextBox();
        private int invokeCount;

        public Frame(string port, int language)
        {
            Text = "FDT frame (stand-in) - Modbus RTU communication DTM";
            ClientSize = new Size(1540, 240);
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 730);
            log.Multiline = true;
            log.ReadOnly = true;
            log.ScrollBars = ScrollBars.Vertical;
            log.Dock = DockStyle.Fill;
            Controls.Add(log);
            CreateHandle();

            BaseDtmKernel kernel = new BaseDtmKernel(CloseWindow);
            Dtm = new cSerialCommDTMMain(kernel);
            Dtm.Environment("ModbusCommDTM", this);
            Dtm.SetLanguage(language);
            ((cSerialCommDTMPM)kernel.ParameterManager).ComPort = port;
            Channel = Dtm.objChannelforCtrls;
        }

        /// <summary>Runs one command; the answers of the DTM come later, on the driver's thread.</summary>
        public void Execute(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            string invokeId = words[0] + "-" + Interlocked.Increment(ref invokeCount);
            int[] numbers = words.Skip(2).Select(word => int.Parse(word, CultureInfo.InvariantCulture)).ToArray();
            switch (words[0])
            {
                case "child":
                    Channel.AddChild(words[1], words[2]);
                    break;
                case "children":
                    Print(Channel.GetChildAddressWithSystemTag());
                    break;
                case "connect":
                    Channel.ConnectRequest(words[1], this, invokeId);
                    break;
                case "read":
                    Transaction(words[1], invokeId, 0x03, Word(numbers[0]).Concat(Word(numbers[1])));
                    break;
                case "write":
                    Transaction(words[1], invokeId, 0x06, Word(numbers[0]).Concat(Word(numbers[1])));
                    break;
                case "writes":
                    int count = numbers.Length - 1;
                    Transaction(words[1], invokeId, 0x10, Word(numbers[0]).Concat(Word(count)).Concat(new[] { (byte)(2 * count) })
                        .Concat(numbers.Skip(1).SelectMany(Word)));
                    break;
                case "status":
                    Transaction(words[1], invokeId, 0x07, new byte[0]);
                    break;
                case "disconnect":
                    Channel.DisconnectRequest(words[1], this, invokeId);
                    break;
                case "scan":
                    Channel.ScanRequest(this, invokeId, byte.Parse(words[1], CultureInfo.InvariantCulture), byte.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "offline":
                    Channel.GoingOffline();
                    break;
                case "monitor":
                    OpenWindow(new MbPktAnalyzer(), invokeId, "Communication Monitor");
                    break;
                case "address":
                    OpenWindow(new MbChangeChildAddress(), invokeId, "Device DTM Address");
                    break;
                default:
                    Print(Usage);
                    break;
            }
        }

        private void Transaction(string systemTag, string invokeId, byte functionCode, IEnumerable<byte> data)
        {
            byte[] bytes = data.ToArray();
            Channel.TransactionRequest(systemTag, this, invokeId, new[] { functionCode, (byte)bytes.Length }.Concat(bytes).ToArray());
        }

        private static byte[] Word(int value)
        {
            return new[] { (byte)(value >> 8), (byte)value };
        }

        /// <summary>Opens a window of the DTM in a frame window of its own, on the frame's thread.</summary>
        public Control OpenWindow(Control control, string invokeId, string title)
        {
            Invoke(new MethodInvoker(delegate
            {
                Form window = new Form { Text = title, ClientSize = new Size(760, 690), Font = new Font(FontFamily.GenericSansSerif, 7.5F), StartPosition = FormStartPosition.Manual, Location = new Point(780 * (windows.Count % 2), 0) };
                window.Controls.Add(control);
                windows[invokeId] = window;
                window.Show();
                ((IDtmActiveXControl)control).Init(invokeId, string.Empty, Dtm);
            }));
            Print("opened " + title + " (" + invokeId + ")");
            return control;
        }

        private void CloseWindow(string invokeId)
        {
            Form window;
            if (windows.TryGetValue(invokeId, out window))
            {
                windows.Remove(invokeId);
                ((IDtmActiveXControl)window.Controls[0]).PrepareToRelease();
                window.Close();
                Print("closed " + window.Text + " (" + invokeId + ")");
            }
        }

        public void Print(string text)
        {
            Console.WriteLine(text);
            Output.Add(text);
            BeginInvoke(new MethodInvoker(delegate { log.AppendText(text + Environment.NewLine); }));
        }

        /// <summary>The elements of an FDT XML document below its root, one after another.</summary>
        private static string Summarize(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return string.Join(" | ", document.DocumentElement.SelectNodes("descendant::*").Cast<XmlNode>()
                .Select(node => node.Name + string.Concat(node.Attributes.Cast<XmlAttribute>().Select(attribute => " " + attribute.Name + "=" + attribute.Value))));
        }

        public bool UserDialog(string systemTag, string userMessage)
        {
            Print("[dialog " + systemTag + "] " + Summarize(userMessage));
            return true;
        }

        public void OnConnectResponse(string invokeId, string response)
        {
            Print("[" + invokeId + "] " + Summarize(response));
        }

        public void OnTransactionResponse(string invokeId, string response)
        {
            Print("[" + invokeId + "] " + Summarize(response));
        }

        public void OnDisconnectResponse(string invokeId, string response)
        {
            Print("[" + invokeId + "] " + Summarize(response));
        }

        public void OnScanResponse(string invokeId, string response)
        {
            Print("[" + invokeId + "] " + Summarize(response));
        }

        [STAThread]
        public static void Main(string[] args)
        {
            string port = null;
            int language = 1033;
            List<string> commands = new List<string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = args[i + 1]; break;
                    case "--child": commands.Add("child " + args[i + 1].Replace(':', ' ')); break;
                    case "--lang": language = int.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
                }
            }
            if (port == null)
            {
                Console.WriteLine(Usage);
                return;
            }
            Frame frame = new Frame(port, language);
            Application.ThreadException += delegate (object sender, ThreadExceptionEventArgs e) { frame.Print("in a DTM window: " + e.Exception.Message); };
            Thread reader = new Thread(delegate ()
            {
                string line;
                while ((line = commands.Count > 0 ? commands[0] : Console.ReadLine()) != null && line != "quit")
                {
                    commands.Remove(line);
                    try
                    {
                        frame.Execute(line);
                    }
                    catch (Exception ex)
                    {
                        frame.Print(line + ": " + ex.Message);
                    }
                }
                frame.Invoke(new MethodInvoker(frame.Close));
            }) { IsBackground = true };
            reader.Start();
            Application.Run(frame);
        }
    }
}
