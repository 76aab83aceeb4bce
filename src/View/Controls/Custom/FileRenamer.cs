/*
 * A user control that shows the file-name part of a full path in a text box and lets the user
 * rename that file in place. Editing the text to a different, non-empty name turns it red, narrows
 * the box and shows a save icon. Clicking the icon or pressing Return moves the file within its
 * own directory. On success it updates the stored path and raises FileRenamed with the old and new
 * full paths. On failure it shows the exception message and restores the text box to the current
 * name.
 */
using System;
using System.Windows.Forms;

using Dradavex.Internationalization;
using Dradavex.View.Controls.Generic;

namespace Dradavex.View.Controls.Custom
{
	/// <summary>
	/// Summary description for FileRenamer.
	/// </summary>
	public class FileRenamer : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Full path of the file; the text box holds only Path.GetFileName of it.
		/// </summary>
		private string _filename = "";

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox txtFilename;
		private System.Windows.Forms.PictureBox picSave;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileRenamer));
            this.txtFilename = new System.Windows.Forms.TextBox();
            this.picSave = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picSave)).BeginInit();
            this.SuspendLayout();
            // 
            // txtFilename
            // 
            this.txtFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFilename.Location = new System.Drawing.Point(0, 0);
            this.txtFilename.Name = "txtFilename";
            this.txtFilename.Size = new System.Drawing.Size(102, 20);
            this.txtFilename.TabIndex = 0;
            this.txtFilename.TextChanged += new System.EventHandler(this.txtFilename_TextChanged);
            this.txtFilename.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilename_KeyDown);
            // 
            // picSave
            // 
            this.picSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picSave.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSave.Image = ((System.Drawing.Image)(resources.GetObject("picSave.Image")));
            this.picSave.Location = new System.Drawing.Point(104, 2);
            this.picSave.Name = "picSave";
            this.picSave.Size = new System.Drawing.Size(16, 16);
            this.picSave.TabIndex = 2;
            this.picSave.TabStop = false;
            this.picSave.Click += new System.EventHandler(this.picSave_Click);
            // 
            // FileRenamer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picSave);
            this.Controls.Add(this.txtFilename);
            this.Name = "FileRenamer";
            this.Size = new System.Drawing.Size(122, 20);
            ((System.ComponentModel.ISupportInitialize)(this.picSave)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
		
		#region Event
		public event FileRenamedEventHandler FileRenamed;
		/// <summary>
		/// Both arguments are full paths, the directory being the same for each.
		/// </summary>
		public delegate void FileRenamedEventHandler(string oldFilename, string newFilename);	
		/// <summary>
		/// Called only from Save, after File.Move has succeeded.
		/// </summary>
		protected void OnFileRenamed(string oldFilename, string newFilename) { if(FileRenamed != null) FileRenamed(oldFilename, newFilename); }
		#endregion

		#region Methods
		public FileRenamer()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Setting the path resets the text box to its file name, so the text matches again and the
		/// save icon is hidden.
		/// </summary>
		public string Filename
		{
			get { return _filename; }
			set
			{
				_filename = value;
				RefreshView();
			}
		}

		private void RefreshView()
		{
			txtFilename.Text = System.IO.Path.GetFileName(_filename);
			SetSaveable();
		}

		private void txtFilename_TextChanged(object sender, System.EventArgs e)
		{
			SetSaveable();
		}

		private void picSave_Click(object sender, System.EventArgs e)
		{
			Save();
		}

		/// <summary>
		/// Example with the design size: for _filename "C:\docs\a.txt" and text "b.txt" the names
		/// differ and the text is non-empty, so the box gets width 122 - 16 - 4 = 102 and the icon
		/// shows. Empty text counts as unchanged.
		/// </summary>
		private void SetSaveable()
		{
			if(txtFilename.Text != System.IO.Path.GetFileName(_filename) && txtFilename.Text.Length > 0)
			{		
				txtFilename.ForeColor = System.Drawing.Color.Red;
				txtFilename.Width = this.Width - picSave.Width - 4;
				picSave.Visible = true;
			}
			else
			{
				txtFilename.ForeColor = System.Drawing.Color.Black;
				txtFilename.Width = this.Width;
				picSave.Visible = false;
			}
		}

		private void Save()
		{
			// Nothing to do when the name is unchanged.
			if(txtFilename.Text == System.IO.Path.GetFileName(_filename))
				return;
			string directory = System.IO.Path.GetDirectoryName(_filename);
			string oldFilename = _filename;
			// The new name is joined to the old file's directory, so a rename never changes the
			// folder by design.
			string newFilename = System.IO.Path.Combine(directory, txtFilename.Text);
			bool renamed = false;
			try
			{
				// If Move throws, _filename is not changed and renamed stays false.
				System.IO.File.Move(_filename, newFilename);
				_filename = newFilename;
				renamed = true;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			// On success this shows the new name; on failure it puts the old name back. It runs
			// before the event, so handlers see the control already refreshed.
			RefreshView();
			if(renamed)
				OnFileRenamed(oldFilename, newFilename);
		}

		private void txtFilename_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Return runs the same save as clicking the icon.
			if(e.KeyCode == System.Windows.Forms.Keys.Return)
				Save();
		}
		#endregion
	}
}
