/*
 * Builds a message dialog from a text label with an optional icon, checkbox, link label, progress
 * bar, warning strip, read-only details box and a row of caller-supplied or standard buttons. The
 * static GetMessageBox overloads create and fill an instance, and callers may add more buttons
 * before showing it. Buttons live in the Buttons list and are placed in the panel only by
 * RefreshButtons, which runs on Load. RefreshButtons also greys the window's [X] command whenever
 * buttons exist. The optional controls appear only when their text setter receives non-empty text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Rentano.Utils.Text;

namespace Rentano.Utils.Helpers {
  /// <summary>
  /// Basic MessageBox that uses TableLayout mechanics
  /// </summary>
  public class CustomMessageBox : Form {
    /// <summary>
    /// Kept apart from buttonsPanel.Controls: adding or removing items here changes nothing on
    /// screen until RefreshButtons copies the list into the panel.
    /// </summary>
    private readonly List<Button> _buttons = new List<Button>();
    private IContainer components;
    private TableLayoutPanel mainTableLayoutPanel;
    private TableLayoutPanel infoTableLayoutPanel;
    private Panel iconPanel;
    private Label infoLabel;
    private CheckBox checkBox;
    private LinkLabel linkLabel;
    private Label warningLabel;
    private Panel buttonsPanel;
    private ProgressBar progressBar;
    private TextBox textBox;
    private Panel warningPanel;
    /// <summary>
    /// Icon drawn by OnPanelPaint; it is set through InfoIcon or SetMessageIcon, and null leaves
    /// the icon panel blank.
    /// </summary>
    private Icon _icon;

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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.infoTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.iconPanel = new System.Windows.Forms.Panel();
      this.infoLabel = new System.Windows.Forms.Label();
      this.checkBox = new System.Windows.Forms.CheckBox();
      this.linkLabel = new System.Windows.Forms.LinkLabel();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.textBox = new System.Windows.Forms.TextBox();
      this.buttonsPanel = new System.Windows.Forms.Panel();
      this.warningPanel = new System.Windows.Forms.Panel();
      this.warningLabel = new System.Windows.Forms.Label();
      this.mainTableLayoutPanel.SuspendLayout();
      this.infoTableLayoutPanel.SuspendLayout();
      this.warningPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // mainTableLayoutPanel
      // 
      this.mainTableLayoutPanel.AutoSize = true;
      this.mainTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.mainTableLayoutPanel.ColumnCount = 1;
      this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.mainTableLayoutPanel.Controls.Add(this.infoTableLayoutPanel, 0, 0);
      this.mainTableLayoutPanel.Controls.Add(this.checkBox, 0, 1);
      this.mainTableLayoutPanel.Controls.Add(this.linkLabel, 0, 2);
      this.mainTableLayoutPanel.Controls.Add(this.progressBar, 0, 3);
      this.mainTableLayoutPanel.Controls.Add(this.textBox, 0, 6);
      this.mainTableLayoutPanel.Controls.Add(this.buttonsPanel, 0, 4);
      this.mainTableLayoutPanel.Controls.Add(this.warningPanel, 0, 5);
      this.mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
      this.mainTableLayoutPanel.RowCount = 7;
      this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.mainTableLayoutPanel.Size = new System.Drawing.Size(298, 267);
      this.mainTableLayoutPanel.TabIndex = 2;
      // 
      // infoTableLayoutPanel
      // 
      this.infoTableLayoutPanel.AutoSize = true;
      this.infoTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.infoTableLayoutPanel.ColumnCount = 2;
      this.infoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.infoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.infoTableLayoutPanel.Controls.Add(this.iconPanel, 0, 0);
      this.infoTableLayoutPanel.Controls.Add(this.infoLabel, 1, 0);
      this.infoTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
      this.infoTableLayoutPanel.Name = "infoTableLayoutPanel";
      this.infoTableLayoutPanel.RowCount = 1;
      this.infoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.infoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
      this.infoTableLayoutPanel.Size = new System.Drawing.Size(294, 38);
      this.infoTableLayoutPanel.TabIndex = 0;
      // 
      // iconPanel
      // 
      this.iconPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.iconPanel.Location = new System.Drawing.Point(3, 3);
      this.iconPanel.Name = "iconPanel";
      this.iconPanel.Size = new System.Drawing.Size(32, 32);
      this.iconPanel.TabIndex = 0;
      this.iconPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPanelPaint);
      // 
      // infoLabel
      // 
      this.infoLabel.AutoSize = true;
      this.infoLabel.Location = new System.Drawing.Point(41, 5);
      this.infoLabel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
      this.infoLabel.MaximumSize = new System.Drawing.Size(250, 0);
      this.infoLabel.MinimumSize = new System.Drawing.Size(250, 0);
      this.infoLabel.Name = "infoLabel";
      this.infoLabel.Size = new System.Drawing.Size(250, 13);
      this.infoLabel.TabIndex = 1;
      this.infoLabel.Text = "infoLabel";
      // 
      // checkBox
      // 
      this.checkBox.AutoSize = true;
      this.checkBox.Location = new System.Drawing.Point(6, 50);
      this.checkBox.Margin = new System.Windows.Forms.Padding(6, 6, 3, 3);
      this.checkBox.MaximumSize = new System.Drawing.Size(287, 0);
      this.checkBox.MinimumSize = new System.Drawing.Size(287, 0);
      this.checkBox.Name = "checkBox";
      this.checkBox.Size = new System.Drawing.Size(287, 17);
      this.checkBox.TabIndex = 0;
      this.checkBox.Text = "checkBox";
      this.checkBox.UseVisualStyleBackColor = true;
      this.checkBox.Visible = false;
      // 
      // linkLabel
      // 
      this.linkLabel.AutoSize = true;
      this.linkLabel.Location = new System.Drawing.Point(3, 76);
      this.linkLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
      this.linkLabel.MaximumSize = new System.Drawing.Size(290, 0);
      this.linkLabel.MinimumSize = new System.Drawing.Size(290, 0);
      this.linkLabel.Name = "linkLabel";
      this.linkLabel.Size = new System.Drawing.Size(290, 13);
      this.linkLabel.TabIndex = 2;
      this.linkLabel.TabStop = true;
      this.linkLabel.Text = "linkLabel";
      this.linkLabel.Visible = false;
      // 
      // progressBar
      // 
      this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.progressBar.Location = new System.Drawing.Point(10, 98);
      this.progressBar.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(280, 12);
      this.progressBar.Step = 1;
      this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
      this.progressBar.TabIndex = 4;
      // 
      // textBox
      // 
      this.textBox.BackColor = System.Drawing.SystemColors.Window;
      this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBox.Location = new System.Drawing.Point(3, 149);
      this.textBox.Multiline = true;
      this.textBox.Name = "textBox";
      this.textBox.ReadOnly = true;
      this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.textBox.Size = new System.Drawing.Size(294, 128);
      this.textBox.TabIndex = 5;
      this.textBox.Visible = false;
      this.textBox.WordWrap = false;
      // 
      // buttonsPanel
      // 
      this.buttonsPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.buttonsPanel.AutoSize = true;
      this.buttonsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.buttonsPanel.ForeColor = System.Drawing.SystemColors.ControlText;
      this.buttonsPanel.Location = new System.Drawing.Point(150, 116);
      this.buttonsPanel.Name = "buttonsPanel";
      this.buttonsPanel.Size = new System.Drawing.Size(0, 0);
      this.buttonsPanel.TabIndex = 3;
      // 
      // warningPanel
      // 
      this.warningPanel.AutoSize = true;
      this.warningPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.warningPanel.BackColor = System.Drawing.SystemColors.Info;
      this.warningPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.warningPanel.Controls.Add(this.warningLabel);
      this.warningPanel.Location = new System.Drawing.Point(4, 125);
      this.warningPanel.Margin = new System.Windows.Forms.Padding(4, 6, 3, 6);
      this.warningPanel.Name = "warningPanel";
      this.warningPanel.Size = new System.Drawing.Size(292, 15);
      this.warningPanel.TabIndex = 6;
      this.warningPanel.Visible = false;
      // 
      // warningLabel
      // 
      this.warningLabel.AutoSize = true;
      this.warningLabel.BackColor = System.Drawing.SystemColors.Info;
      this.warningLabel.Location = new System.Drawing.Point(0, 0);
      this.warningLabel.Margin = new System.Windows.Forms.Padding(0);
      this.warningLabel.MaximumSize = new System.Drawing.Size(290, 0);
      this.warningLabel.MinimumSize = new System.Drawing.Size(290, 0);
      this.warningLabel.Name = "warningLabel";
      this.warningLabel.Size = new System.Drawing.Size(290, 13);
      this.warningLabel.TabIndex = 1;
      this.warningLabel.Text = "warningLabel";
      // 
      // CustomMessageBox
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ClientSize = new System.Drawing.Size(298, 267);
      this.Controls.Add(this.mainTableLayoutPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CustomMessageBox";
      this.RightToLeftLayout = true;
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "TableLayoutMessageForm";
      this.Load += new System.EventHandler(this.OnFormLoad);
      this.mainTableLayoutPanel.ResumeLayout(false);
      this.mainTableLayoutPanel.PerformLayout();
      this.infoTableLayoutPanel.ResumeLayout(false);
      this.infoTableLayoutPanel.PerformLayout();
      this.warningPanel.ResumeLayout(false);
      this.warningPanel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    
    #endregion
    /// <summary>
    /// Horizontal gap in pixels that RefreshButtons leaves between neighbouring buttons.
    /// </summary>
    private const int ButtonSpace = 8;

    /// <summary>
    /// Default constructor
    /// </summary>
    public CustomMessageBox()
    {
        // The handler reads Buttons at the time of each key release, so it reflects the list as it
        // is then, not as it was at construction.
        this.KeyUp += CustomMessageBox_KeyUp;
        InitializeComponent();
    }

    /// <summary>
    /// With one or more buttons, Escape does nothing here, so closing by Escape then depends on a
    /// CancelButton being assigned, as some GetMessageBox overloads do.
    /// </summary>
    private void CustomMessageBox_KeyUp(object sender, KeyEventArgs e) {
      //ESC work when we have no buttons
      if (e.KeyCode == Keys.Escape && Buttons.Count == 0)
        this.Close();
    }

    /// <summary>
    /// Sets icon for the messagebox
    /// </summary>
    public Icon InfoIcon {
      // Write-only and does not trigger a repaint; the icon appears the next time iconPanel
      // paints.
      set { _icon = value; }
    }

    /// <summary>
    /// Gets or sets information text for the messagebox
    /// </summary>
    public string InfoText {
      get { return infoLabel.Text; }
      set { infoLabel.Text = value; }
    }

    /// <summary>
    /// Sets text for warning info label
    /// </summary>
    public string WarningText {
      set {
        warningLabel.Text = value;
        // Visibility follows the label's text after assignment, so both null and "" hide the whole
        // bordered warning panel.
        warningPanel.Visible = !string.IsNullOrEmpty(warningLabel.Text);
      }
    }

    /// <summary>
    /// Sets text for checkbox. The checkbox is show if text is not null and is not string.empty
    /// </summary>
    public string CheckBoxText {
      set {
        checkBox.Text = value;
        // Same rule as WarningText: null or empty text hides the checkbox, which starts hidden.
        checkBox.Visible = !string.IsNullOrEmpty(checkBox.Text);
      }
    }

    /// <summary>
    /// Sets text for linklabel. The linklabel is show if text is not null and is not string.empty
    /// </summary>
    public string LinkText {
      set {
        linkLabel.Text = value;
        // Null or empty text hides the link label, which starts hidden.
        linkLabel.Visible = !string.IsNullOrEmpty(linkLabel.Text);
      }
    }

    /// <summary>
    /// List of buttons
    /// </summary>
    public List<Button> Buttons {
      get { return _buttons; }
    }

    /// <summary>
    /// Caption of the messagebox
    /// </summary>
    public string MessageBoxCaption {
      get { return this.Text; }
      set { this.Text = value; }
    }

    /// <summary>
    /// Visibility of the progressbar
    /// </summary>
    public bool ProgressBarVisible {
      // The designer code never hides the progress bar, so it is visible until this is set to
      // false.
      get { return progressBar.Visible; }
      set { progressBar.Visible = value; }
    }

    /// <summary>
    /// Current value of the progress
    /// </summary>
    public int ProgressBarValue {
      get { return progressBar.Value; }
      set {
        // Rejects values outside the bar's current Minimum..Maximum before assigning; with the
        // ProgressBar defaults of 0 and 100, a value of 101 throws and 100 is accepted.
        if (value < progressBar.Minimum || value > progressBar.Maximum)
          throw new ArgumentOutOfRangeException();
        progressBar.Value = value;
      }
    }

    /// <summary>
    /// Sets text of the details textbox; the textbox is shown if text is not empty
    /// </summary>
    public string TextBoxText {
      set {
        // The value goes through TextHelper.UnixToDos first, and visibility is judged on the
        // converted text, so an empty result hides the details box.
        textBox.Text = TextHelper.UnixToDos(value);
        textBox.Visible = !string.IsNullOrEmpty(textBox.Text);
      }
    }

    /// <summary>
    /// Draws the icon at the top-left of the 32x32 panel on a Graphics object obtained from
    /// iconPanel, which it disposes after drawing; with no icon, nothing is drawn.
    /// </summary>
    private void OnPanelPaint(object sender, PaintEventArgs e) {
      if (_icon != null) {
        System.Drawing.Graphics g = iconPanel.CreateGraphics();
        g.DrawIcon(_icon, 0, 0);
        g.Dispose();
      }
    }

    /// <summary>
    /// Laying out buttons here means any added before the form is shown appear automatically;
    /// changes made after loading need an explicit RefreshButtons call.
    /// </summary>
    private void OnFormLoad(object sender, EventArgs e) {
      RefreshButtons();
    }

    /// <summary>
    /// Hand maps to SystemIcons.Error. Because Information, Error, Stop and Warning share values
    /// with Asterisk, Hand and Exclamation, they fall into the same cases. A value matching no case
    /// leaves _icon unchanged.
    /// </summary>
    private void SetMessageIcon(MessageBoxIcon icon) {
      switch (icon) {
        case MessageBoxIcon.Asterisk:
          _icon = SystemIcons.Asterisk;
          break;

        case MessageBoxIcon.Hand:
          _icon = SystemIcons.Error;
          break;

        case MessageBoxIcon.Exclamation:
          _icon = SystemIcons.Exclamation;
          break;

        case MessageBoxIcon.Question:
          _icon = SystemIcons.Question;
          break;

        case MessageBoxIcon.None:
          _icon = null;
          break;
      }
    }

    /// <summary>
    /// Refresh list of the buttons
    /// </summary>
    public void RefreshButtons() {
      // The panel is cleared and rebuilt from the list each time. The first button keeps its own
      // position, and each following button shares its Top and starts right of the previous one:
      // with 75-pixel buttons and the first at Left 0, the second lands at 83 and the third at
      // 166.
      this.SuspendLayout();
      buttonsPanel.Controls.Clear();
      bool visible = Buttons.Count != 0;
        
      if (visible) {
        buttonsPanel.Controls.Add(Buttons[0]);
        for (int i = 1; i < Buttons.Count; i++) {
          Buttons[i].Top = Buttons[0].Top;
          Buttons[i].Left = Buttons[i - 1].Left + Buttons[i - 1].Size.Width + ButtonSpace;
          buttonsPanel.Controls.Add(Buttons[i]);
        }
      }
      // No buttons hides the panel and keeps [X] enabled. Any buttons grey out [X], so the user
      // must pick a button or use AcceptButton/CancelButton.
      buttonsPanel.Visible = visible;
      EnableCloseButton(!visible);
      this.ResumeLayout();
    }

    /// <summary>
    /// Adds given button to the messagebox
    /// </summary>
    /// <param name="button">Button to be appended</param>
    public void AddButton(Button button) {
      // Only appends to the list; the button is not displayed until RefreshButtons runs.
      Buttons.Add(button);
    }

    /// <summary>
    /// Remove given button from the button list
    /// </summary>
    /// <param name="button">Button to be removed</param>
    public void RemoveButton(Button button) {
      // Removes the first matching entry; a button not in the list is ignored. The panel keeps
      // showing it until RefreshButtons runs.
      Buttons.Remove(button);
    }

    /// <summary>
    /// Remove all buttons
    /// </summary>
    public void RemoveAllButtons() {
      // AcceptButton and CancelButton are cleared with the list, so the form no longer points at
      // buttons that are no longer in it.
      _buttons.Clear();
      this.AcceptButton = null;
      this.CancelButton = null;
    }

    /// <summary>
    /// Defines standard button for messagebox
    /// </summary>
    /// <param name="buttons">One button for selection</param>
    public void SetStandardMessageBoxButtons(MessageBoxButtons buttons) {
      // Appends to any buttons already in the list without clearing it, so calling this twice
      // doubles the row. The order added here fixes the indexes that the defaultButton mapping in
      // GetMessageBox relies on.
      this.SuspendLayout();
      switch (buttons) {
        case MessageBoxButtons.OK:
          AddButton(ButtonMaker("OK", DialogResult.OK));
          break;
        case MessageBoxButtons.OKCancel:
          AddButton(ButtonMaker("OK", DialogResult.OK));
          AddButton(ButtonMaker("Anuluj", DialogResult.Cancel));
          break;
        case MessageBoxButtons.YesNo:
          AddButton(ButtonMaker("Tak", DialogResult.Yes));
          AddButton(ButtonMaker("Nie", DialogResult.No));
          break;
        case MessageBoxButtons.RetryCancel:
          AddButton(ButtonMaker("Ponów", DialogResult.Retry));
          AddButton(ButtonMaker("Anuluj", DialogResult.Cancel));
          break;
        case MessageBoxButtons.YesNoCancel:
          AddButton(ButtonMaker("Tak", DialogResult.Yes));
          AddButton(ButtonMaker("Nie", DialogResult.No));
          AddButton(ButtonMaker("Anuluj", DialogResult.Cancel));
          break;
        case MessageBoxButtons.AbortRetryIgnore:
          AddButton(ButtonMaker("Przerwij", DialogResult.Abort));
          AddButton(ButtonMaker("Ponów", DialogResult.Retry));
          AddButton(ButtonMaker("Ignoruj", DialogResult.Ignore));
          break;
      }
      this.ResumeLayout();
    }

    /// <summary>
    /// Enable or disable close buttons [X]
    /// </summary>
    /// <param name="enable">true for enable</param>
    protected void EnableCloseButton(bool enable) {
      const uint MF_BYCOMMAND = 0x00000000;
      const uint MF_GRAYED = 0x00000001;
      const uint SC_CLOSE = 0x0000F060;
      // Uses the Win32 system menu of this window: MF_BYCOMMAND selects the item by its SC_CLOSE
      // command ID, and a flag of 0 re-enables it while MF_GRAYED disables and greys it. Reading
      // Handle creates the window handle if it does not exist yet.
      HelpersNativeMethods.EnableMenuItem(HelpersNativeMethods.GetSystemMenu(Handle, false), SC_CLOSE, MF_BYCOMMAND | (enable ? 0 : MF_GRAYED));
    }

    #region Static functions

    /// <summary>
    /// Returns formatted button for the form
    /// </summary>
    /// <param name="text">Text of the button</param>
    /// <param name="dialogResult">DialogResult of the button</param>
    /// <returns></returns>
    public static Button ButtonMaker(string text, DialogResult dialogResult) {
      // The control name is the caption with every non-word character stripped, so "Save as..."
      // becomes "Saveas"; letters such as "ó" count as word characters and are kept.
      return new Button {
        Name = Regex.Replace(text, @"[^\w]", ""),
        Text = text,
        DialogResult = dialogResult
      };
    }

    /// <summary>
    /// Returns formatted button for the form
    /// </summary>
    /// <param name="text">Text of the button</param>
    /// <param name="dialogResult">DialogResult of the button</param>
    /// <param name="onClick">Override default button click proc</param>
    /// <returns></returns>
    public static Button ButtonMaker(string text, DialogResult dialogResult, EventHandler onClick) {
      // The handler runs in addition to the DialogResult behaviour rather than replacing it, so in
      // a modal dialog the click still sets the form's result.
      Button b = ButtonMaker(text, dialogResult);
      b.Click += onClick;
      return b;
    }

    /// <summary>
    /// Creates a messagebox with information
    /// </summary>
    /// <param name="text">Text of the information</param>
    /// <returns>Messagebox with information</returns>
    public static CustomMessageBox GetMessageBox(string text) {
      // Empty text is rejected with the same ArgumentNullException as null.
      if (string.IsNullOrEmpty(text))
        throw new ArgumentNullException("text");
      CustomMessageBox f = new CustomMessageBox();
      f.SetMessageIcon(MessageBoxIcon.None);
      // Only this overload leaves the caption empty. It adds no buttons, so [X] stays enabled and
      // Escape closes the box.
      f.MessageBoxCaption = string.Empty;
      f.InfoText = text;
      return f;
    }

    /// <summary>
    /// Creates a messagebox with information
    /// </summary>
    /// <param name="text">Text of the information</param>
    /// <param name="caption">Caption of the messagebox</param>
    /// <returns>Messagebox with information</returns>
    public static CustomMessageBox GetMessageBox(string text, string caption) {
      // Caption is checked before text, so when both are empty the exception names "caption".
      if (string.IsNullOrEmpty(caption))
        throw new ArgumentNullException("caption");
      if (string.IsNullOrEmpty(text))
        throw new ArgumentNullException("text");
      CustomMessageBox f = new CustomMessageBox();
      f.SetMessageIcon(MessageBoxIcon.None);
      f.MessageBoxCaption = caption;
      f.InfoText = text;
      return f;
    }

    /// <summary>
    /// Creates a messagebox with information
    /// </summary>
    /// <param name="text">Text of the information</param>
    /// <param name="caption">Caption of the messagebox</param>
    /// <param name="buttons">Adds extra buttons to the messagebox</param>
    /// <returns>Messagebox with information</returns>
    public static CustomMessageBox GetMessageBox(string text, string caption, MessageBoxButtons buttons) {
      if (string.IsNullOrEmpty(caption))
        throw new ArgumentNullException("caption");
      if (string.IsNullOrEmpty(text))
        throw new ArgumentNullException("text");
      CustomMessageBox f = new CustomMessageBox();
      f.SetMessageIcon(MessageBoxIcon.None);
      f.MessageBoxCaption = caption;
      f.InfoText = text;
      // The standard buttons are only listed here and appear when the form loads.
      f.SetStandardMessageBoxButtons(buttons);
      return f;
    }

    /// <summary>
    /// Creates a messagebox with information
    /// </summary>
    /// <param name="text">Text of the information</param>
    /// <param name="caption">Caption of the messagebox</param>
    /// <param name="buttons">Adds extra buttons to the messagebox</param>
    /// <param name="icon">Adds icon in the front of the message</param>
    /// <returns>Messagebox with information</returns>
    public static CustomMessageBox GetMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
      if (string.IsNullOrEmpty(caption))
        throw new ArgumentNullException("caption");
      if (string.IsNullOrEmpty(text))
        throw new ArgumentNullException("text");
      CustomMessageBox f = new CustomMessageBox();
      // Unlike the shorter overloads, this one uses the caller's icon instead of forcing
      // MessageBoxIcon.None.
      f.SetMessageIcon(icon);
      f.MessageBoxCaption = caption;
      f.InfoText = text;
      f.SetStandardMessageBoxButtons(buttons);
      return f;
    }

    /// <summary>
    /// Creates a messagebox with information
    /// </summary>
    /// <param name="text">Text of the information</param>
    /// <param name="caption">Caption of the messagebox</param>
    /// <param name="buttons">Adds extra buttons to the messagebox</param>
    /// <param name="icon">Adds icon in the front of the message</param>
    /// <param name="defaultButton">Sets which button should be default for messagebox</param>
    /// <returns>Messagebox with information</returns>
    public static CustomMessageBox GetMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) {
      if (string.IsNullOrEmpty(caption))
        throw new ArgumentNullException("caption");
      if (string.IsNullOrEmpty(text))
        throw new ArgumentNullException("text");
      CustomMessageBox f = new CustomMessageBox();
      f.SetMessageIcon(icon);
      f.MessageBoxCaption = caption;
      f.InfoText = text;
      f.SetStandardMessageBoxButtons(buttons);
      // Indexing into Buttons is within range because SetStandardMessageBoxButtons has just added
      // exactly the number of buttons each case expects. For example, YesNoCancel with Button2
      // makes index 1 the AcceptButton and index 2 the CancelButton.
      switch (buttons) {
        case MessageBoxButtons.AbortRetryIgnore:
          switch (defaultButton) {
            case MessageBoxDefaultButton.Button1:
              f.AcceptButton = f.Buttons[0];
              break;
            case MessageBoxDefaultButton.Button2:
              f.AcceptButton = f.Buttons[1];
              break;
            case MessageBoxDefaultButton.Button3:
              f.AcceptButton = f.Buttons[2];
              break;
            default:
              break;
          }
          break;
        // With a single button, Button2 or Button3 still sets that button as CancelButton but
        // leaves no AcceptButton.
        case MessageBoxButtons.OK:
          switch (defaultButton) {
            case MessageBoxDefaultButton.Button1:
              f.AcceptButton = f.Buttons[0];
              f.CancelButton = f.Buttons[0];
              break;
            case MessageBoxDefaultButton.Button2:
              f.CancelButton = f.Buttons[0];
              break;
            case MessageBoxDefaultButton.Button3:
              f.CancelButton = f.Buttons[0];
              break;
            default:
              break;
          }
          break;
        // Cancel at index 1 is the CancelButton in every listed case; Button3 sets no AcceptButton
        // because there is no third button.
        case MessageBoxButtons.OKCancel:
          switch (defaultButton) {
            case MessageBoxDefaultButton.Button1:
              f.AcceptButton = f.Buttons[0];
              f.CancelButton = f.Buttons[1];
              break;
            case MessageBoxDefaultButton.Button2:
              f.AcceptButton = f.Buttons[1];
              f.CancelButton = f.Buttons[1];
              break;
            case MessageBoxDefaultButton.Button3:
              f.CancelButton = f.Buttons[1];
              break;
            default:
              break;
          }
          break;
        case MessageBoxButtons.RetryCancel:
          switch (defaultButton) {
            case MessageBoxDefaultButton.Button1:
              f.AcceptButton = f.Buttons[0];
              f.CancelButton = f.Buttons[1];
              break;
            case MessageBoxDefaultButton.Button2:
              f.AcceptButton = f.Buttons[1];
              f.CancelButton = f.Buttons[1];
              break;
            case MessageBoxDefaultButton.Button3:
              f.CancelButton = f.Buttons[1];
              break;
            default:
              break;
          }
          break;
        // No CancelButton is set for YesNo, and because buttons exist the KeyUp handler ignores
        // Escape as well.
        case MessageBoxButtons.YesNo:
          switch (defaultButton) {
            case MessageBoxDefaultButton.Button1:
              f.AcceptButton = f.Buttons[0];
              break;
            case MessageBoxDefaultButton.Button2:
              f.AcceptButton = f.Buttons[1];
              break;
            case MessageBoxDefaultButton.Button3:
              // Button3 has no matching button in a two-button set, so any AcceptButton is cleared
              // instead.
              f.AcceptButton = null;
              break;
            default:
              break;
          }
          break;
        case MessageBoxButtons.YesNoCancel:
          switch (defaultButton) {
            case MessageBoxDefaultButton.Button1:
              f.AcceptButton = f.Buttons[0];
              f.CancelButton = f.Buttons[2];
              break;
            case MessageBoxDefaultButton.Button2:
              f.AcceptButton = f.Buttons[1];
              f.CancelButton = f.Buttons[2];
              break;
            case MessageBoxDefaultButton.Button3:
              f.AcceptButton = f.Buttons[2];
              f.CancelButton = f.Buttons[2];
              break;
            default:
              break;
          }
          break;
      }
      return f;
    }

    #endregion
  }
}
