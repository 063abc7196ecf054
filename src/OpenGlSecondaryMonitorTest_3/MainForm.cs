/*
 * Shows a window holding a Tao OpenGL control that draws a red line strip in a unit orthographic
 * projection. It records the window's position, size and maximized state into a shared Config,
 * which is saved on closing. The constructor restores placement from Config, then creates the GL
 * contexts and sets depth and projection state. The control's Resize handler rebuilds the viewport
 * and projection, and its Paint handler redraws. Form Move and Resize events feed SaveWindowState,
 * which ignores them until Load fires.
 */
namespace OpenGlSecondaryMonitorTest
{
    using System;
    using System.Windows.Forms;

    using System.Drawing;
    using Tao.Platform.Windows;


    public partial class MainForm : Form
    {
        #region Constructors
        public MainForm(Config config)
        {
			mConfig = config;

            InitializeComponent();

            // StartPosition is Manual in the designer code, so this stored location is honoured
            // instead of a system-chosen one.
            Location = mConfig.LastWindowLocation;

            Size = mConfig.LastWindowSize;
            if (mConfig.WindowMaximized)
                WindowState = FormWindowState.Maximized;

            // Contexts must exist before any GL call. The flag is set only afterwards, so
            // TaoMain_Resize calls raised earlier during layout skip SetGlProjection.
            TaoMain.InitializeContexts();
            mOpenGlInitialized = true;
            InitOpenGl();
        }
        #endregion

        #region Private Methods

        private void MainForm_Load(object sender, EventArgs e)
        {
            mFormLoading = false;
        }

        private void InitOpenGl()
        {
            Tao.OpenGl.Gl.glEnable(Tao.OpenGl.Gl.GL_DEPTH_TEST);
            Tao.OpenGl.Gl.glDepthFunc(Tao.OpenGl.Gl.GL_LEQUAL);
            Tao.OpenGl.Gl.glClearDepth(1.0);
            Tao.OpenGl.Gl.glBlendFunc(Tao.OpenGl.Gl.GL_SRC_ALPHA, Tao.OpenGl.Gl.GL_ONE_MINUS_SRC_ALPHA);
            Tao.OpenGl.Gl.glDisable(Tao.OpenGl.Gl.GL_BLEND);

            SetGlProjection();
        }

        private void SetGlProjection()
        {
            if (TaoMain == null)
                return;

            TaoMain.MakeCurrent();

            int w = TaoMain.ClientRectangle.Width;
            int h = TaoMain.ClientRectangle.Height;
            // Clamping to at least 1 keeps a collapsed control from producing a zero-size
            // viewport.
            if (w <= 0) w = 1;
            if (h <= 0) h = 1;
            Tao.OpenGl.Gl.glViewport(0, 0, w, h);

            Tao.OpenGl.Gl.glClearColor(0f, 0f, 0f, 0f);
            Tao.OpenGl.Gl.glClear(Tao.OpenGl.Gl.GL_COLOR_BUFFER_BIT | Tao.OpenGl.Gl.GL_DEPTH_BUFFER_BIT);

            Tao.OpenGl.Gl.glMatrixMode(Tao.OpenGl.Gl.GL_PROJECTION);
            Tao.OpenGl.Gl.glLoadIdentity();

            // Maps x and y from 0 to 1 across the viewport and keeps eye depths 1 to 5 ahead of
            // the viewer. The scene's vertices at z = -2 are 2 units ahead, inside that range.
            Tao.OpenGl.Gl.glOrtho(0.0, 1.0, 0.0, 1.0, 1.0, 5.0);
        }

        private void DrawScene()
        {
            TaoMain.MakeCurrent();
            Tao.OpenGl.Gl.glClear(Tao.OpenGl.Gl.GL_COLOR_BUFFER_BIT | Tao.OpenGl.Gl.GL_DEPTH_BUFFER_BIT);
            Tao.OpenGl.Gl.glMatrixMode(Tao.OpenGl.Gl.GL_MODELVIEW);
            Tao.OpenGl.Gl.glLoadIdentity();

            Tao.OpenGl.Gl.glColor3f(1.0f, 0f, 0f);
            Tao.OpenGl.Gl.glBegin(Tao.OpenGl.Gl.GL_LINE_STRIP);

            // Under the unit projection these three points form an inverted V. For example, on a
            // 959-pixel-wide viewport, x = 0.5 lands near pixel 479.
            Tao.OpenGl.Gl.glVertex3d(0.1, 0.1, -2.0);
            Tao.OpenGl.Gl.glVertex3d(0.5, 0.9, -2.0);
            Tao.OpenGl.Gl.glVertex3d(0.9, 0.1, -2.0);

            Tao.OpenGl.Gl.glEnd();

            Tao.OpenGl.Gl.glFlush();
        }

        #endregion

        private void MainForm_Shown(object sender, EventArgs e)
        {

        }

        private void MainForm_Move(object sender, EventArgs e)
        {
            SaveWindowState();
        }

        private void MainForm_Resize(object sender, EventArgs e)
        {
            SaveWindowState();

            // Runs after SaveWindowState, so while minimized, mPrevWindowState still holds the
            // state from before minimizing and tells whether the window restores maximized.
            if (this.WindowState != FormWindowState.Minimized)
                mPrevWindowState = this.WindowState;
        }

        private void SaveWindowState()
        {
            if (mFormLoading)
                return;

            switch (this.WindowState)
            {
                // Only the normal state stores bounds, so a maximized or minimized window keeps
                // the last normal bounds for the next start.
                case FormWindowState.Normal:
                    mConfig.LastWindowLocation = this.Location;
                    mConfig.LastWindowSize = this.Size;
                    mConfig.WindowMaximized = false;
                    break;
                case FormWindowState.Maximized:
                    mConfig.WindowMaximized = true;
                    break;
                case FormWindowState.Minimized:
                    switch (mPrevWindowState)
                    {
                        case FormWindowState.Normal:
                            mConfig.WindowMaximized = false;
                            break;
                        case FormWindowState.Maximized:
                            mConfig.WindowMaximized = true;
                            break;
                    }
                    break;
            }
        }

        private void TaoMain_Paint(object sender, PaintEventArgs e)
        {
            DrawScene();
        }

        private void TaoMain_Resize(object sender, EventArgs e)
        {
            if (mOpenGlInitialized)
                SetGlProjection();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Writes to the path given to Config.Load. Every placement change has already been
            // copied into mConfig by SaveWindowState.
            mConfig.Save();
        }

        #region Fields
        private readonly Config mConfig;
        private readonly bool mOpenGlInitialized;
        /// <summary>
        /// True until the Load event. It stops SaveWindowState from recording sizes set by the
        /// constructor and the designer code.
        /// </summary>
        private bool mFormLoading = true;
        private FormWindowState mPrevWindowState = FormWindowState.Normal;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Tao.Platform.Windows.SimpleOpenGlControl TaoMain;
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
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
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "OpenGL Secondary Monitor Test 3";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.Move += new System.EventHandler(this.MainForm_Move);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
