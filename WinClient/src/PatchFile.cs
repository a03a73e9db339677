/*
 * Main reads the command-line flags and then opens either the login and chat forms or the game
 * window. If the game window is already disposed right after it is built, Main queues three
 * PatchFile entries in Program.files_to_replace and offers formPatch. formPatch downloads the head
 * of that shared list to a ".part" file and checks its MD5 against a checksum fetched from a
 * server. It then swaps the file into place, keeping the old one as a "~"-prefixed backup, and
 * repeats until the list is empty. If the running executable was replaced, formPatch starts it
 * again with the "updated" argument, and Program.was_updated stops a second round. BinaryWriterS
 * writes strings as raw UTF-8 and integers most significant byte first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Net;
using WinClient.Properties;
using wyDay.Controls;

namespace WinClient
{
    /// <summary>
    /// Describes one download: remote_file is the source URI, local_file is the name in the working
    /// directory that it replaces, and title is the text shown in the progress label.
    /// </summary>
    public class PatchFile
    {
        public PatchFile(string remote_file, string local_file, string title)
        {
            this.remote_file = remote_file;
            this.local_file = local_file;
            this.title = title;
        }

        public string remote_file, local_file, title;
    }
}

namespace WinClient
{
    static class Program
    {
        /// <summary>
        /// local_file is the executable's bare file name. formPatch compares it with each download
        /// to detect a self-update and uses it to restart the program.
        /// </summary>
        public static string
            path,
            local_file;
            
        [STAThread]
        static void Main(string[] args)
        {
            // Process parameters (chat-only / update situations)

            foreach (string arg in args) if (arg == "updated") { was_updated = true; } else if (arg == "chat") { chat_only = true; }

            // Determine current filename and path

            local_file = new System.IO.FileInfo(Application.ExecutablePath).Name;
            path = Application.StartupPath;
            // A trailing backslash is guaranteed so path can be joined directly with a file name.
            if (!path.EndsWith("\\")) path = path + "\\";
            Environment.CurrentDirectory = path; // the patch files are written, renamed and started here

            // Setup Application Window Style

            Application.EnableVisualStyles();
            // This must run before any window is created, so it stays ahead of every form
            // constructor below.
            Application.SetCompatibleTextRenderingDefault(false);

            // Main Program Code

            if ( chat_only )
            {
                // username starts as an empty string, so formChat opens after the login form
                // unless that form sets it to null.
                Application.Run(new formLogin());
                if (username != null) Application.Run(new formChat());
            }
            else
            {

                var game_window = new BrowserTest();

                // When the freshly built window is already disposed, it is never run; the support
                // files are queued and the patch dialog is offered instead.
                if (game_window.IsDisposed)
                {
                    // formPatch works through the list from index 0, so downloads happen in this
                    // order. The executable is queued too, and the restart happens only after
                    // every entry has finished.
                    files_to_replace.Add(new PatchFile("http://beta.game.example:4901/game/sfo_ax.dat", "AxInterop.ShockwaveFlashObjects.dll", "ActiveX Flash Support"));
                    files_to_replace.Add(new PatchFile("http://beta.game.example:4901/game/sfo.dat", "Interop.ShockwaveFlashObjects.dll", "General Flash Support"));
                    files_to_replace.Add(new PatchFile("http://beta.game.example:4901/game/WinClient.dat", "WinClient.exe", "updated tools"));
                    try
                    {
                        // On Cancel nothing is downloaded and Main returns, which ends the
                        // application.
                        if (MessageBox.Show("This application contains an update that replaces the Internet Explorer display control with a native Flash Player control. \n\nThe patcher will download the appropriate support files now - this process should take less than a minute. Do you want to start the download now?", "Updated Patcher", MessageBoxButtons.OKCancel) == DialogResult.OK)
                        {
                            // Main returns after the dialog closes. When the executable itself was
                            // replaced, formPatch has already started the new copy before closing.
                            DialogResult ok = (new formPatch()).ShowDialog();
                        }
                    }
                    catch (Exception ex)
                    {
                        // This catches exceptions thrown while creating or showing the patch
                        // dialog.
                        MessageBox.Show("The patcher could not start due to the following error: " + ex.ToString() + "\n\nYou may need to reinstall it to get all the required files.", "Error starting the patcher", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    do
                    {
                        // The flag is reset before each run, so the loop repeats only if it is set
                        // again while the window is open.
                        reload_main_window = false;
                        Application.Run(game_window);
                        // Application.Run returns once the window closes, and a closed form cannot
                        // be shown again, so a new instance is built for the next pass.
                        if (reload_main_window) game_window = new BrowserTest();
                    }
                    while (reload_main_window);
                }
            }
            
        }

        public static string
            server = "",
            username = "",
            password = "",
            flash_version = "";

        /// <summary>
        /// was_updated is true when the process was started with "updated" or after a patch round
        /// finished. formPatch reads it to avoid patching or restarting twice.
        /// </summary>
        public static bool
            was_updated = false,
            chat_only = false,
            reload_main_window = false;

        /// <summary>
        /// formPatch always takes the head entry and removes it only after the file passed
        /// verification (or verification was skipped) and was moved into place.
        /// </summary>
        public static List<PatchFile> files_to_replace = new List<PatchFile>();

    }
}

namespace WinClient
{
    public class formPatch : Form
    { 
        Windows7ProgressBar pb;
        Button cmdCancel;
        Label lblDownload;
        TextBox updateInfo;

        /// <summary>
        /// One WebClient serves both the async file downloads and the synchronous checksum request
        /// made in downloadComplete.
        /// </summary>
        WebClient downloader;
        /// <summary>
        /// downloaded counts files finished in this dialog. total_files is recomputed in
        /// downloadNext as remaining plus finished, so together they give overall progress.
        /// </summary>
        uint downloaded = 0;
        uint total_files = 0;
        PatchFile current_download;
        /// <summary>
        /// Set when the running executable has been replaced, which makes downloadNext restart the
        /// program when the queue is empty.
        /// </summary>
        bool self_update = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formPatch));
            this.pb = new Windows7ProgressBar();
            this.lblDownload = new System.Windows.Forms.Label();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.updateInfo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // pb
            // 
            this.pb.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.pb.ContainerControl = this;
            this.pb.Location = new System.Drawing.Point(12, 120);
            this.pb.Name = "pb";
            this.pb.Size = new System.Drawing.Size(280, 16);
            this.pb.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pb.TabIndex = 0;
            // 
            // lblDownload
            // 
            this.lblDownload.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblDownload.AutoSize = true;
            this.lblDownload.Location = new Point(9, 104);
            this.lblDownload.Name = "lblDownload";
            this.lblDownload.Size = new System.Drawing.Size(81, 13);
            this.lblDownload.TabIndex = 1;
            this.lblDownload.Text = "Downloading ...";
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = AnchorStyles.Bottom;
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Location = new Point(115, 142);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // updateInfo
            // 
            this.updateInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.updateInfo.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.updateInfo.Location = new System.Drawing.Point(12, 12);
            this.updateInfo.Multiline = true;
            this.updateInfo.Name = "updateInfo";
            this.updateInfo.ReadOnly = true;
            this.updateInfo.ShortcutsEnabled = false;
            this.updateInfo.Size = new System.Drawing.Size(280, 89);
            this.updateInfo.TabIndex = 3;
            this.updateInfo.Text = resources.GetString("updateInfo.Text");
            // 
            // formPatch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = cmdCancel;
            this.ClientSize = new System.Drawing.Size(304, 177);
            this.Controls.Add(this.updateInfo);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.lblDownload);
            this.Controls.Add(this.pb);
            this.MinimumSize = new System.Drawing.Size(320, 215);
            this.Name = "formPatch";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Patching Game Client";
            this.Load += new System.EventHandler(this.formPatch_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public formPatch()
        {
            InitializeComponent();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// The event handlers are attached before the first download starts, so no completion event
        /// can be missed; downloadNext then begins with the head of the queue.
        /// </summary>
        private void formPatch_Load(object sender, EventArgs e)
        {
            downloader = new WebClient(); 
            downloader.DownloadProgressChanged += new DownloadProgressChangedEventHandler(downloadProgress);
            downloader.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(downloadComplete);

            pb.Maximum = 100;
            pb.Minimum = 0;
            pb.ShowInTaskbar = true;
            pb.State = ProgressBarState.Normal;

            downloadNext();
        }

        /// <summary>
        /// Runs after each DownloadFileAsync call. Every path here either calls downloadNext again
        /// or returns, leaving the dialog open with a status message.
        /// </summary>
        private void downloadComplete(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // A bar at 0 would show no error colour, so it is filled first.
                if (pb.Value <= 0) pb.Value = 100;

                pb.State = ProgressBarState.Error;
                // WebClient errors usually wrap the underlying cause, so the inner message is
                // preferred when there is one.
                string msg = e.Error.InnerException != null ? e.Error.InnerException.Message : e.Error.Message;
                lblDownload.Text = "Download failed: " + msg;
                DialogResult result = MessageBox.Show("The patch process did not complete due to the following error: \n\n" + msg + "\n\nYou can retry patching, which will attempt to download the file again. Depending on the nature of the error, this might fix the problem. In all other cases, if you need assistance, please contact me for further support.", "Patch Failed", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error); //open a message box
                // Nothing was removed from the queue, so downloadNext fetches the same file again;
                // on Cancel the dialog stays open with the failure text.
                if (result == DialogResult.Retry)
                {
                    pb.State = ProgressBarState.Normal;
                    downloadNext();
                }
            }
            else
            {
                // verify upon download! 

                string remote_checksum;

                // The loop repeats the checksum request until it succeeds or the user picks Abort
                // or Ignore. Abort returns and leaves the .part file in place; Ignore stores the
                // "n.A." marker, which skips verification below.
                for (; ; )
                {
                    try
                    {
                        // The checksum address is built from local_file, and only the first line
                        // of the reply is used.
                        var contentStream = new StreamReader(downloader.OpenRead(new Uri("https://www.game.example/about/ugchecksum/" + current_download.local_file)));
                        remote_checksum = contentStream.ReadLine();
                        contentStream.Close();
                    }
                    catch (Exception ex)
                    {
                        pb.State = ProgressBarState.Error;
                        DialogResult check_retry = MessageBox.Show("The update was downloaded, but the patcher cannot verify whether it downloaded correctly because the verification service is not available. In case this is a temporary ourage, you should retry the verification, and the patcher will attempt to contact the verification service again.\n\nYou can also ignore this problem and proceed with patching, but in this case the correct function of the game cannot be guaranteed anymore. If you cancel, the patch will be cancelled, and you can retry it at a later time.\n\nWould you like to retry the verification?\n\nTechnical Information\n---------------------\n" + ex.ToString(), "Verification not available", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
                        if (check_retry == DialogResult.Abort) { lblDownload.Text = "Download cancelled (Cannot verify checksum)."; return; }
                        if (check_retry == DialogResult.Ignore) { pb.State = ProgressBarState.Normal; remote_checksum = "n.A."; break; }
                        continue;
                    }
                    break;
                }

                if( remote_checksum != "n.A.")
                {
                    string local_checksum;
                    try
                    {
                        var f = System.IO.File.Open(current_download.local_file + ".part", System.IO.FileMode.Open);
                        var md5 = System.Security.Cryptography.MD5.Create();
                        // The hash is formatted as lowercase hex without dashes; for example,
                        // bytes 0A FF become "0A-FF" and then "0aff". The server line must match
                        // this exactly.
                        local_checksum = System.BitConverter.ToString(md5.ComputeHash(f)).Replace("-", "").ToLower();
                        f.Close();
                    }
                    catch (Exception ex)
                    {
                        // Storing the error text guarantees a mismatch, so the user sees why
                        // verification failed.
                        local_checksum = "Cannot verify downloaded file: " + ex.ToString();
                    }

                    if (local_checksum != remote_checksum)
                    {
                        pb.State = ProgressBarState.Error;
                        if( DialogResult.Retry == MessageBox.Show("The update was downloaded, but it appears to have been damaged during the download. This can happen for a variety of reasons, including a poor internet connection, but also malicious software. If you constantly receive this error, it may help to check your computer for viruses or call your Internet provider for assistance.\n\nIn case this was a transient error, the patcher can attempt to download the update again. Would you like to do so now? \n\nTechnical Information\n---------------------\nExpected Checksum: " + remote_checksum + "\nComputed Checksum: " + local_checksum, "Download Failed", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) )
                        {
                            pb.State = ProgressBarState.Normal;

                            // File.Move throws when the target exists, so an older .err copy is
                            // removed first.
                            if (System.IO.File.Exists(current_download.local_file + ".err"))
                                System.IO.File.Delete(current_download.local_file + ".err");

                            // The damaged download is kept as .err, and downloadNext writes a
                            // fresh .part for the same head entry.
                            System.IO.File.Move(current_download.local_file + ".part", current_download.local_file + ".err");

                            downloadNext();
                        }
                        else
                        {
                            lblDownload.Text = "Download failed (Checksum).";
                        }

                        return;
                    }
                }
                    
                // The entry is removed and counted before the files are renamed.
                Program.files_to_replace.RemoveAt(0);
                downloaded++;

                if (System.IO.File.Exists(current_download.local_file))
                {
                    // The current file is renamed to a "~" backup rather than overwritten;
                    // renaming also works for the running executable. Any older backup is deleted
                    // first because File.Move cannot overwrite.
                    if (System.IO.File.Exists("~" + current_download.local_file))
                    {
                        System.IO.File.Delete("~" + current_download.local_file);
                    }
                    System.IO.File.Move(current_download.local_file, "~" + current_download.local_file);
                }
                System.IO.File.Move(current_download.local_file + ".part", current_download.local_file);
                
                if (current_download.local_file == Program.local_file) 
                { 
                    // The backup of the running executable cannot be deleted while it runs, so it
                    // is only hidden.
                    System.IO.File.SetAttributes("~" + current_download.local_file, System.IO.FileAttributes.Hidden);
                    self_update = true;
                }
                else if (System.IO.File.Exists("~" + current_download.local_file))
                {
                    // Other backups are deleted; if that fails, they are hidden instead.
                    try { System.IO.File.Delete("~" + current_download.local_file); }
                    catch (Exception) { System.IO.File.SetAttributes("~" + current_download.local_file, System.IO.FileAttributes.Hidden); }
                }

                downloadNext();
            }
        }

        private void downloadProgress(object sender, DownloadProgressChangedEventArgs e)
        {
            // Overall percent: with 3 files, 1 already finished and the current one at 50%, this
            // gives (50 + 100) / 3 = 50.
            pb.Value = (int)((e.ProgressPercentage + downloaded * 100) / total_files);
        }

        private void downloadNext()
        {
            // Recomputing the total here keeps the progress bar correct even after retries.
            total_files = (uint)(Program.files_to_replace.Count + downloaded);

            if (Program.files_to_replace.Count == 0)
            {
                pb.Value = 100;

                if (self_update)
                {
                    // A process started with "updated" that again needs a new executable reports
                    // that the update is not online yet rather than restarting again.
                    if (Program.was_updated)
                    {
                        lblDownload.Text = "Update not yet available.";
                        MessageBox.Show("A new patcher is required to play, however, the updated patcher is not online yet. Please try again a bit later.", "Update not yet available", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // The new executable starts with "updated", and closing the dialog lets
                        // Main return, so this process exits.
                        System.Diagnostics.Process.Start(Program.local_file, "updated");
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                    }
                }
                else
                {
                    // Finishing a second round in the same process shows the not-yet-available
                    // message; the first finished round sets was_updated and closes with OK.
                    if (Program.was_updated)
                    {
                        lblDownload.Text = "Update not yet available.";
                        MessageBox.Show("A new game client is required to play, however, the update is not online yet. Please try again a bit later.", "Update not yet available", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        Program.was_updated = true;
                        
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
            }
            else
            {
                current_download = Program.files_to_replace[0];
                lblDownload.Text = "Downloading " + current_download.title + "...";
                // Downloading to ".part" leaves the existing file untouched until the download has
                // been verified in downloadComplete.
                downloader.DownloadFileAsync(new Uri(current_download.remote_file), current_download.local_file + ".part");
            }
        }

        private IContainer components = null;
    }
}

namespace WinClient
{
    /// <summary>
    /// The WriteS overloads ignore the encoding passed to the constructor: strings are always
    /// UTF-8, and integers are big-endian.
    /// </summary>
    class BinaryWriterS : BinaryWriter
    {
        public BinaryWriterS(Stream output, Encoding encoding)
            : base(output, encoding)
        {
        }
        public void WriteS(string s)
        {
            // No length prefix is written, unlike BinaryWriter.Write(string), so the reader must
            // know the byte count.
            Byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);
            Write(bytes);
        }

        public void WriteS(UInt16 s)
        {
            // Most significant byte first; for example, 0x1234 is written as 0x12 then 0x34.
            Write((byte)((s >> 8) & 0xFF));
            Write((byte)(s & 0xFF)) ;
        }

        public void WriteS(UInt32 s)
        {
            // Example: 0x01020304 is written as the bytes 01, 02, 03, 04.
            Write((byte)((s >> 24) & 0xFF));
            Write((byte)((s >> 16) & 0xFF));
            Write((byte)((s >> 8) & 0xFF));
            Write((byte)(s & 0xFF)) ;
        }
    }
}
