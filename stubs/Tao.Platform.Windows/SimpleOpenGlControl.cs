// A stand-in for Tao.Platform.Windows.SimpleOpenGlControl. The real one, from Debian's
// libtaoframework-opengl3.0-cil, needs Windows (user32, gdi32, WGL); this one does the same work
// under Mono over GLX, with only the members that the three programs use.
using System;
using System.Reflection;
using System.Windows.Forms;
using Tao.OpenGl;
using Tao.Platform.X11;

namespace Tao.Platform.Windows {
    /// <summary>
    /// A control whose X window gets an OpenGL context; painting it raises Paint for the GL drawing.
    /// </summary>
    public class SimpleOpenGlControl : UserControl {
        private static readonly Type mXplatUIX11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
        private readonly IntPtr mDisplay;
        private IntPtr mContext;
        /// <summary>
        /// Mesa's GLX gives the first frame after a resize the drawable's old size, so that frame is painted again.
        /// </summary>
        private bool mResized;

        /// <summary>
        /// These all default to zero or false here. In Tao they default to ColorBits 32, DepthBits
        /// 16, and AutoMakeCurrent and AutoSwapBuffers true.
        /// </summary>
        public byte AccumBits { get; set; }
        public bool AutoCheckErrors { get; set; }
        public bool AutoFinish { get; set; }
        public bool AutoMakeCurrent { get; set; }
        public bool AutoSwapBuffers { get; set; }
        public byte ColorBits { get; set; }
        public byte DepthBits { get; set; }
        public byte StencilBits { get; set; }

        public SimpleOpenGlControl() {
            // GL draws every pixel: Windows Forms paints neither a background nor into a buffer of its own.
            SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
            mDisplay = (IntPtr)StaticField("DisplayHandle");
        }

        /// <summary>
        /// Creates the GL context for this control's X window, with the bits set, and makes it current.
        /// </summary>
        public void InitializeContexts() {
            int[] attributes = {
                Glx.GLX_RGBA, Glx.GLX_DOUBLEBUFFER,
                Glx.GLX_RED_SIZE, ColorBits / 4, Glx.GLX_GREEN_SIZE, ColorBits / 4, Glx.GLX_BLUE_SIZE, ColorBits / 4,
                Glx.GLX_DEPTH_SIZE, DepthBits, Glx.GLX_STENCIL_SIZE, StencilBits,
                Glx.GLX_ACCUM_RED_SIZE, AccumBits / 4, Glx.GLX_ACCUM_GREEN_SIZE, AccumBits / 4, Glx.GLX_ACCUM_BLUE_SIZE, AccumBits / 4,
                0
            };
            IntPtr visual = Glx.glXChooseVisual(mDisplay, (int)StaticField("ScreenNo"), attributes);
            if (visual == IntPtr.Zero)
                throw new InvalidOperationException("No GLX visual has the requested bits.");
            mContext = Glx.glXCreateContext(mDisplay, visual, IntPtr.Zero, true);
            if (mContext == IntPtr.Zero)
                throw new InvalidOperationException("The GL context could not be created.");
            MakeCurrent();
        }

        /// <summary>
        /// Makes this control's GL context current; before InitializeContexts there is none, and none is left current.
        /// </summary>
        public void MakeCurrent() {
            if (!Glx.glXMakeCurrent(mDisplay, mContext == IntPtr.Zero ? IntPtr.Zero : Handle, mContext))
                throw new InvalidOperationException("The GL context could not be made current.");
        }

        protected override void OnPaint(PaintEventArgs e) {
            if (mContext == IntPtr.Zero)
                return;
            if (AutoMakeCurrent)
                MakeCurrent();
            base.OnPaint(e);
            if (AutoCheckErrors) {
                int error = Gl.glGetError();
                if (error != Gl.GL_NO_ERROR)
                    throw new InvalidOperationException("OpenGL error " + error);
            }
            if (AutoFinish)
                Gl.glFinish();
            if (AutoSwapBuffers)
                Glx.glXSwapBuffers(mDisplay, Handle);
            if (mResized) {
                mResized = false;
                Invalidate();
            }
        }

        protected override void OnResize(EventArgs e) {
            mResized = true;
            base.OnResize(e);
        }

        private static object StaticField(string name) {
            return mXplatUIX11.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }
    }
}
