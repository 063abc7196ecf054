using System;
using System.Windows.Forms;
using Tao.OpenGl;

namespace OpenGlSecondaryMonitorTest {
    partial class MainForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Tao.Platform.Windows.SimpleOpenGlControl TaoMain;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.TaoMain = new Tao.Platform.Windows.SimpleOpenGlControl();
            this.SuspendLayout();
            // 
            // TaoMain
            // 
            this.TaoMain.AccumBits = ((byte)(0));
            this.TaoMain.AutoCheckErrors = false;
            this.TaoMain.AutoFinish = false;
            this.TaoMain.AutoMakeCurrent = true;
            this.TaoMain.AutoSwapBuffers = true;
            this.TaoMain.BackColor = System.Drawing.SystemColors.Control;
            this.TaoMain.ColorBits = ((byte)(32));
            this.TaoMain.DepthBits = ((byte)(16));
            this.TaoMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TaoMain.Location = new System.Drawing.Point(0, 0);
            this.TaoMain.Name = "TaoMain";
            this.TaoMain.Size = new System.Drawing.Size(959, 583);
            this.TaoMain.StencilBits = ((byte)(0));
            this.TaoMain.TabIndex = 4;
            this.TaoMain.Paint += new System.Windows.Forms.PaintEventHandler(this.TaoMain_Paint);
            this.TaoMain.Resize += new System.EventHandler(this.TaoMain_Resize);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(959, 583);
            this.Controls.Add(this.TaoMain);
            this.Name = "MainForm";
            this.Text = "OpenGL Secondary Monitor Test";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.Move += new System.EventHandler(this.MainForm_Move);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.ResumeLayout(false);
        }
    }
}
