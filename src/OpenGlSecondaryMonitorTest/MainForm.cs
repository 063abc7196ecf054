/*
 * Keeps a shared Config in step with the window and hosts an OpenGL control that draws a red
 * triangle outline. The constructor creates the GL contexts, Load applies the saved location and
 * size and then sets up GL state, and Shown reapplies the maximized flag. Each later move or
 * resize writes the window placement back into the config, which is saved to disk when the form
 * closes.
 */
using System;
using System.Windows.Forms;
using Tao.OpenGl;

namespace OpenGlSecondaryMonitorTest {
    public partial class MainForm : Form {
        private readonly Config mConfig;
        /// <summary>
        /// Used to know when the form is done loading and the window size can be updated.
        /// </summary>
        private bool mFormLoading = true;
        /// <summary>
        /// Used to know if the window state was Maximized before it was resized to be minimized.
        /// </summary>
        private FormWindowState mPrevWindowState = FormWindowState.Normal;

        public MainForm(Config config) {
            InitializeComponent();
            mConfig = config;
            // The GL contexts are created here, before MainForm_Load calls InitOpenGl and before
            // any paint runs DrawScene.
            TaoMain.InitializeContexts();
        }

        private void MainForm_Load(object sender, EventArgs e) {
            Location = mConfig.LastWindowLocation;
            Size = mConfig.LastWindowSize;
            // The flag is cleared only after Location and Size are applied, so SaveWindowState
            // ignores the Move and Resize events that these two assignments raise.
            mFormLoading = false;
            InitOpenGl();
        }

        private void InitOpenGl() {
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glDepthFunc(Gl.GL_LEQUAL);
            Gl.glClearDepth(1.0f);
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);
            Gl.glDisable(Gl.GL_BLEND);
            SetGlProjection();
        }

        private void SetGlProjection() {
            if (TaoMain == null)
                return;

            TaoMain.MakeCurrent();

            int width = TaoMain.ClientRectangle.Width;
            int height = TaoMain.ClientRectangle.Height;

            // A zero or negative client size is clamped to 1 so the viewport stays valid, for
            // example while the control is minimized.
            if (width <= 0) width = 1;
            if (height <= 0) height = 1;

            Gl.glViewport(0, 0, width, height);
            Gl.glClearColor(0f, 0f, 0f, 0f);
            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);

            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glLoadIdentity();
            // X and Y from 0 to 1 fill the viewport. Near 1 and far 5 accept eye-space z from -1
            // to -5, so DrawScene's vertices at z = -2 are visible.
            Gl.glOrtho(0, 1, 0, 1, 1, 5);
        }

        private void DrawScene() {
            TaoMain.MakeCurrent();
            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);

            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glLoadIdentity();

            Gl.glColor3f(1f, 0f, 0f);
            Gl.glBegin(Gl.GL_LINE_LOOP);
            Gl.glVertex3d(0.1, 0.1, -2);
            Gl.glVertex3d(0.5, 0.9, -2);
            Gl.glVertex3d(0.9, 0.1, -2);
            Gl.glEnd();

            Gl.glFlush();
        }

        private void MainForm_Shown(object sender, EventArgs e) {
            if (mConfig.WindowMaximized) {
                // This runs after Load has set the normal bounds, so un-maximizing returns to the
                // saved location and size.
                WindowState = FormWindowState.Maximized;
            }
        }

        private void MainForm_Move(object sender, EventArgs e) {
            SaveWindowState();
        }

        private void MainForm_Resize(object sender, EventArgs e) {
            SaveWindowState();
            // SaveWindowState runs first, so while the window is minimized it still sees the state
            // from before minimizing.
            if (this.WindowState != FormWindowState.Minimized) {
                mPrevWindowState = this.WindowState;
            }
        }

        private void SaveWindowState() {
            if (mFormLoading)
                return;

            switch (this.WindowState) {
                case FormWindowState.Normal:
                    // Bounds are recorded only in the Normal state, so maximized or minimized
                    // bounds never replace the saved restore size.
                    mConfig.LastWindowLocation = Location;
                    mConfig.LastWindowSize = Size;
                    mConfig.WindowMaximized = false;
                    break;
                case FormWindowState.Maximized:
                    mConfig.WindowMaximized = true;
                    break;
                case FormWindowState.Minimized:
                    mConfig.WindowMaximized = mPrevWindowState == FormWindowState.Maximized;
                    break;
                default:
                    break;
            }

        }

        private void TaoMain_Paint(object sender, PaintEventArgs e) {
            DrawScene();
        }

        private void TaoMain_Resize(object sender, EventArgs e) {
            SetGlProjection();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
            // Save writes to the path given to Config.Load, so the config must have been loaded
            // before the form closes.
            mConfig.Save();
        }
    }
}
