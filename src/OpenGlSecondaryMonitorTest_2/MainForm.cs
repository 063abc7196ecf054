/*
 * Shows a window filled by an OpenGL control and keeps the window's position, size and maximized
 * state in a Config. Load applies the stored location and size. Shown creates the GL contexts,
 * sets depth and projection, and then maximizes if needed. Move and Resize write the placement
 * back into the config, and closing saves it. Paint draws a red triangle outline in a unit-square
 * orthographic view, and control resizes rebuild the viewport once GL exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Tao.OpenGl;
using Tao.Platform.Windows;

namespace OpenGlSecondaryMonitorTest {
	public class MainForm : Form {
		private readonly Config mConfig;
		private Boolean mOpenGlInitialized;
		/// <summary>
		/// Stays true until Load has applied the stored placement. Setting Location raises Move
		/// before Size is set, which would otherwise store the default size.
		/// </summary>
		private Boolean mFormLoading = true;
		public SimpleOpenGlControl TaoMain;
		
		/// <summary>
		/// The last non-minimized state, so minimizing still remembers whether the window was
		/// maximized.
		/// </summary>
		private FormWindowState mPrevWindowState = FormWindowState.Normal;
		
		private System.ComponentModel.IContainer components = null;
		
		public MainForm(Config config) {
			mConfig = config;
			
			InitializeComponent();
		}
		
		private void MainForm_Load(Object sender, EventArgs e) {
			// start with config settings
			this.Location = mConfig.LastWindowLocation;
			this.Size = mConfig.LastWindowSize;
			
			// finished loading form
			mFormLoading = false;
		}
		
		private void InitOpenGl() {
			// sets up to use a depth buffer for z-testing
			Gl.glEnable(Gl.GL_DEPTH_TEST);
			Gl.glDepthFunc(Gl.GL_LEQUAL);
			Gl.glClearDepth(1);
			
			// allow for transparency
			Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);
			Gl.glDisable(Gl.GL_BLEND);
			
			// sets up an orthographic projection over the unit square
			SetGlProjection();
		}
		
		private void SetGlProjection() {
			if(TaoMain == null) {
				return;
			}
			
			// select to work with the window context of this form
			TaoMain.MakeCurrent();
			
			// ensure nonzero size
			int w = TaoMain.ClientRectangle.Width;
			int h = TaoMain.ClientRectangle.Height;
			// A zero-size client area, as when minimized, is clamped to 1x1 before it reaches the
			// viewport.
			if(w <= 0) {
				w = 1;
			}
			if(h <= 0) {
				h = 1;
			}
			
			// update viewport
			Gl.glViewport(0, 0, w, h);
			Gl.glClearColor(0, 0, 0, 0);
			Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
			
			// update projection
			Gl.glMatrixMode(Gl.GL_PROJECTION);
			Gl.glLoadIdentity();
			// x and y from 0 to 1 cover the whole viewport; with near 1 and far 5 the visible z
			// range is -1 to -5, so the vertices at z=-2 are drawn.
			Gl.glOrtho(0, 1, 0, 1, 1, 5);
		}
		
		private void DrawScene() {
			// select to work with the window context of this form
			TaoMain.MakeCurrent();

			// clear active display buffers
			Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);

			// setup normal view matrix layout
			Gl.glMatrixMode(Gl.GL_MODELVIEW);
			Gl.glLoadIdentity();
			
			// loop draw commands
			Gl.glColor3f(1, 0, 0);
			Gl.glBegin(Gl.GL_LINE_LOOP);
			Gl.glVertex3d(0.1, 0.1, -2);
			Gl.glVertex3d(0.5, 0.9, -2);
			Gl.glVertex3d(0.9, 0.1, -2);
			Gl.glEnd();

			// trigger a display refresh
			Gl.glFlush();
		}
		
		private void MainForm_Shown(object sender, EventArgs e) {
			// initialize OpenGL once main form window is initially shown
			TaoMain.InitializeContexts();
			// TaoMain_Resize skips projection updates until this is set, since the contexts are
			// only created on the line above.
			mOpenGlInitialized = true;
			InitOpenGl();
			
			// Maximizing after GL setup resizes the control, which rebuilds the projection through
			// TaoMain_Resize.
			if(mConfig.WindowMaximized) {
				this.WindowState = FormWindowState.Maximized;
			}
		}
		
		private void MainForm_Move(object sender, EventArgs e) {
			SaveWindowState();
		}
		
		private void MainForm_Resize(object sender, EventArgs e) {
			SaveWindowState();
			
			// save previous window state
			if(this.WindowState != FormWindowState.Minimized) {
				// SaveWindowState runs first, so on minimize it still reads the state from before
				// minimizing.
				mPrevWindowState = this.WindowState;
			}
		}
		
		private void SaveWindowState() {
			if(mFormLoading) {
				return;
			}
			
			switch(this.WindowState) {
				case FormWindowState.Normal:
					mConfig.LastWindowLocation = this.Location;
					mConfig.LastWindowSize = this.Size;
					mConfig.WindowMaximized = false;
					break;
				case FormWindowState.Maximized:
					mConfig.WindowMaximized = true;
					break;
				// Location and size keep their last normal-state values.
				case FormWindowState.Minimized:
					// go with last non-minimized state
					mConfig.WindowMaximized = (mPrevWindowState == FormWindowState.Maximized);
					break;
			}
		}

		private void TaoMain_Paint(object sender, PaintEventArgs e) {
			DrawScene();
		}
		
		private void TaoMain_Resize(object sender, EventArgs e) {
			if(mOpenGlInitialized) {
				SetGlProjection();
			}
		}
		
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
			// Writes to the path that was given to Config.Load.
			mConfig.Save();
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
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
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "OpenGL Secondary Monitor Test 2";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Shown += new System.EventHandler(this.MainForm_Shown);
			this.Move += new System.EventHandler(this.MainForm_Move);
			this.Resize += new System.EventHandler(this.MainForm_Resize);
			this.ResumeLayout(false);
		}
	}
}
