/*
 * Runs a WPF window that turns an input workbook path and an output path into a calculation run.
 * The Open, Expand, Calculate and Start handlers each go through getTP_ParserInstance, which
 * validates both paths, creates the single shared TP_Parser on first use and pushes the current
 * output path and check-box options into it. Start chains open, macro expansion and the job, and
 * the job runs on myCalcThread with the window as its argument. SetProgress and OnCalcEnd update
 * the progress bar and log. Closing the window stops a live job, cleans up the parser and saves
 * paths and options.
 */
using System;
using System.Linq;
using System.Windows;
using System.Threading;
using ZaldeNiaLibrary;

namespace TunnelPlus
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created lazily in getTP_ParserInstance and then reused by every later click. It is
        /// released in Window_Closing.
        /// </summary>
        TP_Parser m_myTunnelPlus;
        /// <summary>
        /// Holds a value only from button_DoCalcJob_Click until OnCalcEnd clears it.
        /// button_Start_Click reads it to decide whether to re-enable Start.
        /// </summary>
        private Thread myCalcThread;
        /// <summary>
        /// Set when the user agrees to overwrite or picks a name in the save dialog, and cleared
        /// whenever the output text changes. As a result, each output name triggers the question at
        /// most once.
        /// </summary>
        bool m_bAlreadyAskedForOverwrite;

        public MainWindow()
        {
            // Check if another instance is already running. This avoids potential data loss.
            System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
            // The current process is included in the list, so a count of 2 means one other copy
            // with the same process name is running.
            if (System.Diagnostics.Process.GetProcesses().Where(p => p.ProcessName == currentProcess.ProcessName).Count() > 1)
            {
                System.Windows.MessageBox.Show("Another instance is already running.");
                // Returning here skips InitializeComponent, so no controls are ever created for
                // this window.
                System.Windows.Application.Current.Shutdown();
                return;
            }

            // se l'applicazione non può essere eseguita, esce immediatamente
            if (cRegistrazione.canRun() == false)
            {
                System.Windows.Application.Current.Shutdown();
                return;
            }
            // A missing module only shows a warning, and start-up continues.
            if (cRegistrazione.getModulo_TunnelPlus() == false)
            {
                    System.Windows.MessageBox.Show("No TunnelPlus License,\n" +
                    "\"Automatic Road Calculation\" will run in demo mode\n" +
                    "Only the first 3 rows will be calculated",
                    "Warning - TunnelPlus.exe",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);
            }

            InitializeComponent();
            dataGrid.Visibility = System.Windows.Visibility.Hidden;

            textBox_inFile.Text = Properties.Settings.Default.FileIn;
            textBox_outFile.Text = Properties.Settings.Default.FileOut;
            m_bAlreadyAskedForOverwrite = false;

            // The values 0 to 4 are cast straight to ThreadPriority at start and on slider change;
            // they run from Lowest to Highest, and 2 is Normal.
            slider_priority.Minimum = 0;
            slider_priority.Maximum = 4;
            slider_priority.Value = 2;

            checkBox_ShowExcel.IsChecked = Properties.Settings.Default.ShowExcel;
            checkBox_SavePdf.IsChecked = Properties.Settings.Default.SavePdf;

            ProgressBar_Calcolo.Maximum = 100;
            ProgressBar_Calcolo.Value = 0;
            button_Stop.IsEnabled = false;
        }


        /// <summary>
        /// Runs four checks in order (input exists, overwrite prompt, output is not a folder,
        /// output folder exists) and returns null after showing a message at the first one that
        /// fails. Every caller stops on null. On success, it sends the output path and check-box
        /// options into the parser again, so edits take effect on the next click.
        /// </summary>
        private TP_Parser getTP_ParserInstance()
        {
            // fonti input
            string filein;
            // GetFullPath throws on an empty or malformed path; the empty fallback makes the
            // checks below fail and report it.
            try { filein = System.IO.Path.GetFullPath(textBox_inFile.Text); } catch { filein = ""; }

            string fileout;
            try { fileout = System.IO.Path.GetFullPath(textBox_outFile.Text); } catch { fileout = ""; }

            if (System.IO.File.Exists(filein) == false)
            {
                System.Windows.MessageBox.Show("Input File not found: " + filein,
                    "Warning",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);
                return null;
            }

            // check existing output file
            if ((m_bAlreadyAskedForOverwrite == false) && (System.IO.File.Exists(fileout) == true))
            {
                System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show("Output file already existing: " + fileout +
                    "\nWould you like to continue and overwrite the file?",
                    "Warning",
                    System.Windows.MessageBoxButton.YesNo,
                    System.Windows.MessageBoxImage.Warning);

                if (result == System.Windows.MessageBoxResult.No)
                {
                    return null;
                }
                m_bAlreadyAskedForOverwrite = true;
            }
            if (System.IO.Directory.Exists(fileout) == true)
            {
                System.Windows.MessageBox.Show("The Output file " + fileout + " is not actually a file but a folder",
                    "Warning",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);
                return null;
            }

            string outfolder;
            // GetDirectoryName returns null for a root path, and the catch maps a bad path to an
            // empty string. In both cases Directory.Exists is false, so the message below is
            // shown.
            try { outfolder = System.IO.Path.GetDirectoryName(fileout); } catch { outfolder = ""; }
            if (System.IO.Directory.Exists(outfolder) == false)
            {
                System.Windows.MessageBox.Show("Invalid Output file folder: " + outfolder,
                    "Warning",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);
                return null;
            }

            // The parser is only created after every check has passed. A failed first click
            // therefore leaves m_myTunnelPlus null, and the ShowExcel check-box handlers then do
            // nothing.
            if (m_myTunnelPlus == null)
            {
                m_myTunnelPlus = new TP_Parser();
            }

            m_myTunnelPlus.TP_setFileOutput(fileout);
            m_myTunnelPlus.TP_showExcel(checkBox_ShowExcel.IsChecked == true);
            m_myTunnelPlus.m_savePdf = checkBox_SavePdf.IsChecked == true;

            return m_myTunnelPlus;
        }


        private void TextBox_outFile_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // cambiato il nome del file di output, ci si ri-dimentica che il file esiste già:
            // verrà richiesto all'utente una sola volta per instanza del TP_Parser
            m_bAlreadyAskedForOverwrite = false;
        }

        /// <summary>
        /// Picks an input file and proposes an output file beside it. For example,
        /// C:\data\roads.xlsx gives C:\data\roads_OUT.xlsx. Setting the output text triggers
        /// TextChanged, which resets the overwrite flag. Cancelling leaves both boxes unchanged.
        /// </summary>
        private void Button_BrowseIN_Click(object sender, RoutedEventArgs e)
        {
            //setta dialog apertura file
            string inputFileNameAbsPath = textBox_inFile.Text;
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog
            {
                DefaultExt = ".xlsx", // Default file extension
                Filter = "Excel Files (*.xlsx)|*.xlsx" // Filter files by extension
            };
            if (String.IsNullOrEmpty(inputFileNameAbsPath) == false)
            {
                dlg.InitialDirectory = System.IO.Path.GetDirectoryName(inputFileNameAbsPath); //initial folder
                dlg.FileName = System.IO.Path.GetFileNameWithoutExtension(inputFileNameAbsPath);
            }

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                // apre il file nella textbox attraverso dialog select
                inputFileNameAbsPath = dlg.FileName;
                textBox_inFile.Text = dlg.FileName;
            }
            else
            {
                return; //Dialog annullato oppure chiuso con la X: esce senza fare nulla
            }

            string fileOut = System.IO.Path.GetDirectoryName(inputFileNameAbsPath);
            fileOut += @"\";
            fileOut += System.IO.Path.GetFileNameWithoutExtension(inputFileNameAbsPath);
            fileOut += "_OUT";
            fileOut += System.IO.Path.GetExtension(inputFileNameAbsPath);
            textBox_outFile.Text = fileOut;
        }

        private void Button_BrowseOUT_Click(object sender, RoutedEventArgs e)
        {
            string outputFileNameAbsPath = textBox_outFile.Text;
            //setta dialog apertura file
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog
            {
                DefaultExt = ".xlsx", // Default file extension
                Filter = "Excel Files (*.xlsx)|*.xlsx" // Filter files by extension
            };
            if (String.IsNullOrEmpty(outputFileNameAbsPath) == false)
            {
                dlg.InitialDirectory = System.IO.Path.GetDirectoryName(outputFileNameAbsPath); //initial folder
                dlg.FileName = System.IO.Path.GetFileNameWithoutExtension(outputFileNameAbsPath);
            }

            // Show save file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // apre il file nella textbox attraverso dialog select
                outputFileNameAbsPath = dlg.FileName;
                textBox_outFile.Text = dlg.FileName;
                // This must come after the assignment above. That assignment triggers TextChanged,
                // which has just cleared the flag, and the save dialog has already asked about
                // overwriting.
                m_bAlreadyAskedForOverwrite = true;
            }

        }

        // apre il file specificato
        private void button_Open_Click(object sender, RoutedEventArgs e)
        {
            TP_Parser myTunnelPlus = getTP_ParserInstance();
            if (myTunnelPlus == null)
                return;

            // This cannot fail here, because getTP_ParserInstance has just confirmed that the same
            // text names an existing file.
            string filein = System.IO.Path.GetFullPath(textBox_inFile.Text);
            textBlock_result.Text = "Opening file: " + filein;
            bool ris = myTunnelPlus.TP_openFile(filein);
            textBlock_result.Text += String.Format("\n RP_openFile() return {0}", ris);
        }

        // calcola ed elabora i file (espande le macro)
        private void button_ExpandMacro_Click(object sender, RoutedEventArgs e)
        {
            // Expands macros in whatever file the parser currently has open. The result is
            // appended to the log and not checked.
            TP_Parser myTunnelPlus = getTP_ParserInstance();
            if (myTunnelPlus == null)
                return;

            textBlock_result.Text += "\n Expanding Macro... ";
            bool ris = myTunnelPlus.TP_expandMacro();
            textBlock_result.Text += String.Format("\n RP_expandMacro() return {0}", ris);
        }

        // esegue i job calcolo
        private void button_DoCalcJob_Click(object sender, RoutedEventArgs e)
        {
            TP_Parser myTunnelPlus = getTP_ParserInstance();
            if (myTunnelPlus == null)
                return;

            // Returns without a message when the parser reports no usable open file. The parser's
            // own check decides what it shows, if anything.
            if (myTunnelPlus.TP_checkOpenedFile() == false)
                return;

            textBlock_result.Text += "\n Calcoli in esecuzione... ";

            SetProgress(0);

            // TP_doJob is started as a parameterized thread entry, and the window is passed to it
            // by Start(this) below.
            myCalcThread = new Thread(myTunnelPlus.TP_doJob);
            int priority = (int)this.slider_priority.Value;
            myCalcThread.Priority = (System.Threading.ThreadPriority)priority;
            myCalcThread.Start(this);
            button_Stop.IsEnabled = true;
        }

        // apre il file specificato, espande le macro ed esegue i job calcolo
        private void button_Start_Click(object sender, RoutedEventArgs e)
        {
            // Validates once before disabling Start, so a bad path leaves the button usable. The
            // three handlers below each validate again, but the overwrite flag keeps the question
            // from repeating. The boolean results of Open and Expand do not stop the chain.
            TP_Parser myTunnelPlus = getTP_ParserInstance();
            if (myTunnelPlus == null)
                return;

            button_Start.IsEnabled = false;
            button_Open_Click(sender, e);
            button_ExpandMacro_Click(sender, e);
            button_DoCalcJob_Click(sender, e);
            // A started calculation turns Start back on in OnCalcEnd; otherwise it is turned on here.
            if (myCalcThread == null)
                button_Start.IsEnabled = true;
        }

        /// <summary>
        /// Validates the paths again before saving, so changes made to the path boxes during the
        /// run decide where, or whether, the output is saved. It then clears the thread reference
        /// and restores the buttons for a new run.
        /// </summary>
        public void OnCalcEnd()
        {
            TP_Parser myTunnelPlus = getTP_ParserInstance();
            if (myTunnelPlus != null)
                myTunnelPlus.TP_saveOutput();

            myCalcThread = null;
            button_Stop.IsEnabled = false;
            button_Start.IsEnabled = true;
            // Fills the bar whether or not the save above happened.
            ProgressBar_Calcolo.Value = ProgressBar_Calcolo.Maximum;

            textBlock_result.Text += "\n Calcoli terminati. ";

            string fileout = System.IO.Path.GetFullPath(textBox_outFile.Text);
            textBlock_result.Text += "\n Output File: " + fileout;
        }



        /// <summary>
        /// Sets the bar directly on a 0 to 100 scale, as set up in the constructor.
        /// </summary>
        public void SetProgress(double value)
        {
            ProgressBar_Calcolo.Value = value;
        }

        /// <summary>
        /// Answering No cancels the close and keeps everything running. Answering Yes stops the
        /// worker, cleans up the parser, and in every case saves the path texts and check-box
        /// states to user settings.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (myCalcThread != null && myCalcThread.IsAlive)
            {
                if (System.Windows.MessageBox.Show("Calculation is running. Stop calculation and exit?",
                    "Warning",
                    System.Windows.MessageBoxButton.YesNo,
                    System.Windows.MessageBoxImage.Warning) == System.Windows.MessageBoxResult.No)
                {
                    e.Cancel = true;
                    return;
                }

                // Abort raises ThreadAbortException inside the worker, and Join then waits for it
                // to unwind.
                myCalcThread.Abort();
                // The worker must be gone before the clean-up below releases what it uses.
                myCalcThread.Join();
            }

            if (m_myTunnelPlus != null)
            {
                m_myTunnelPlus.TP_Parser_CleanUp();
            }

            Properties.Settings.Default.FileIn = textBox_inFile.Text;
            Properties.Settings.Default.FileOut = textBox_outFile.Text;
            Properties.Settings.Default.ShowExcel = checkBox_ShowExcel.IsChecked.Value;
            Properties.Settings.Default.SavePdf = checkBox_SavePdf.IsChecked.Value;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The priority is only updated while the thread state is exactly Running. A thread in any
        /// other state, such as waiting, keeps its old priority until the next change. A new run
        /// always picks up the current slider value.
        /// </summary>
        private void slider_priority_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int priority = (int)e.NewValue;
#pragma warning disable
            if (myCalcThread != null && myCalcThread.ThreadState == ThreadState.Running)
            {
                myCalcThread.Priority = (System.Threading.ThreadPriority)priority;
            }
#pragma warning restore
        }

        /// <summary>
        /// Aborts the worker without resetting the buttons or progress here.
        /// </summary>
        private void button_Stop_Click(object sender, RoutedEventArgs e)
        {
            if (myCalcThread != null)
            {
                myCalcThread.Abort();
            }
        }

        /// <summary>
        /// Changes visibility on the existing parser right away. Before the first successful
        /// validation there is no parser, and the check-box state is applied when one is created.
        /// </summary>
        private void checkBox_ShowExcel_Checked(object sender, RoutedEventArgs e)
        {
            if (m_myTunnelPlus != null)
                m_myTunnelPlus.TP_showExcel(true);
        }

        private void checkBox_ShowExcel_Unchecked(object sender, RoutedEventArgs e)
        {
            if (m_myTunnelPlus != null)
                m_myTunnelPlus.TP_showExcel(false);
        }


        /// <summary>
        /// Hands a fixed web address to the shell, which opens it in the default handler.
        /// </summary>
        private void button_Download_RP_xlsx_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.vendor.example/software/download/road-template/?idC=61909");
        }
    }
}
