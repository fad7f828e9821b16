using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Rentano.Utils.WaitMessage {
  /// <summary>
  /// Shows work in progress of unknown length: a gradient from GradientColor1 to GradientColor2
  /// that a timer moves along the bar by Speed pixels every Interval milliseconds
  /// </summary>
  public class GradientProgressBar : Control {
    private IContainer components;
    private Timer timer;
    private Color _gradientColor1 = SystemColors.Control;
    private Color _gradientColor2 = SystemColors.Highlight;
    private int _speed = 4;
    private int _offset;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.timer = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      // 
      // timer
      // 
      this.timer.Enabled = true;
      this.timer.Interval = 50;
      this.timer.Tick += new System.EventHandler(this.OnTimerTick);
      // 
      // GradientProgressBar
      // 
      this.Name = "GradientProgressBar";
      this.Size = new System.Drawing.Size(200, 12);
      this.ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// Default constructor
    /// </summary>
    public GradientProgressBar() {
      InitializeComponent();
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
    }

    /// <summary>
    /// Colour at the start of the gradient
    /// </summary>
    public Color GradientColor1 {
      get { return _gradientColor1; }
      set {
        _gradientColor1 = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Colour at the end of the gradient
    /// </summary>
    public Color GradientColor2 {
      get { return _gradientColor2; }
      set {
        _gradientColor2 = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Milliseconds between two moves of the gradient
    /// </summary>
    public int Interval {
      get { return timer.Interval; }
      set { timer.Interval = value; }
    }

    /// <summary>
    /// Pixels that the gradient moves on each tick
    /// </summary>
    public int Speed {
      get { return _speed; }
      set { _speed = value; }
    }

    /// <summary>
    /// The gradient spans the bar's width and repeats mirrored, so it runs on without a seam.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) {
      if (Width > 0 && Height > 0) {
        using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(_offset, 0, Width, Height), _gradientColor1, _gradientColor2, LinearGradientMode.Horizontal)) {
          brush.WrapMode = WrapMode.TileFlipX;
          e.Graphics.FillRectangle(brush, ClientRectangle);
        }
      }
      base.OnPaint(e);
    }

    private void OnTimerTick(object sender, EventArgs e) {
      _offset = (_offset + _speed) % (2 * Math.Max(Width, 1));
      Invalidate();
    }
  }
}
