/*
 * Runs an updater window that starts UpdateManager when the form loads and switches its controls
 * between running, failed and completed views. Phase changes arrive through UpdateManager's
 * PropertyChanged event on the thread that raises it. Each change sets a status text and a
 * UiState, and ApplyState turns that state into blocking Invoke calls that show or hide controls
 * on the UI thread. Progress values come through the handler registered in the constructor and are
 * marshalled to the bar and the percent label. The launch and close buttons, and a confirmed
 * cancel, end with Application.Exit; retry restarts the update on the same form.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
public sealed class LauncherForm : BaseForm
{
			/// <summary>
			/// Container handed to HeadlineLabel's constructor and disposed with the form in
			/// Dispose.
			/// </summary>
			private IContainer components;
			/// <summary>
			/// Drawn with the fill, border and highlight style objects on the next three fields,
			/// which InitializeComponent attaches to it.
			/// </summary>
			private ProgressBarControl progressBar;
			private ProgressBarFillStyle progressFillStyle;
			private ProgressBarBorderStyle progressBorderStyle;
			private ProgressBarHighlightStyle progressHighlightStyle;
			/// <summary>
			/// These style objects are built and configured in InitializeComponent, where some are
			/// chained through SetNext: buttonStyle1 to buttonStyle2, and gaugeStyle1 to
			/// gaugeStyle2 to barStyle.
			/// </summary>
			private ColorSkin colorSkin;
			private ImageStyle imageStyle;
			private PanelSkin panelSkin;
			private LabelSkin labelSkin;
			private ButtonSkin buttonSkin;
			private ProgressTheme progressTheme;
			private BorderTheme borderTheme;
			private ScrollSkin scrollSkin;
			private ErrorStyle errorStyle;
			private ThemeBase themeBase;
			private ProgressTickStyle progressTickStyle;
			private GaugeStyle gaugeStyle1;
			private GaugeStyle gaugeStyle2;
			private BarStyle barStyle;
			private MessageStyle messageStyle;
			private ButtonStyle buttonStyle1;
			private ButtonStyle buttonStyle2;
			private ButtonStyle buttonStyle3;
			private ButtonStyle buttonStyle4;
			private BackgroundStyle backgroundStyle;
			private FontStyle2 fontStyle;
			private ItemStyle itemStyle;
			/// <summary>
			/// All four image buttons share one location and size, so ApplyState decides which ones
			/// are visible.
			/// </summary>
			private ImageButton retryButton;
			private ImageButton launchButton;
			private ImageButton cancelButton;
			private PictureBox progressPicture;
			private PictureBox completedPicture;
			private MessagePanel messagePanel;
			private HeadlineLabel headlineLabel;
			private PictureBox backgroundPicture;
			private Label titleLabel;
			private PictureBox errorPicture;
			private ImageButton closeButton;
			private LinkLabel helpLinkLabel;
			private Label percentLabel;
			private Label statusLabel;
			/// <summary>
			/// Used to Invoke the parameterless layout methods on the UI thread.
			/// </summary>
			public delegate void VoidAction();

			private delegate void ControlBoolAction(Control control, bool value);

			private delegate void StringAction(string value);

			private delegate void ControlStringAction(Control control, string value);

			private delegate void IntAction(int value);

			/// <summary>
			/// These delegates are built once in the constructor and passed to Invoke with an
			/// object array whose items must match the delegate's parameter order.
			/// </summary>
			private readonly IntAction setProgressAction;

			private readonly StringAction setStatusAction;

			private readonly ControlStringAction setTextAction;

			private readonly ControlBoolAction setVisibleAction;

			private readonly ControlBoolAction setEnabledAction;

			/// <summary>
			/// Read only by ShowCompletedContent to choose between the message panel and the
			/// completed image; false unless set.
			/// </summary>
			private bool showMessage;

			public LauncherForm()
			{
				InitializeComponent();
				// Runs after InitializeComponent because both panel and label must already exist.
				messagePanel.SetHeadline(headlineLabel);
				setProgressAction = new IntAction(SetProgress);
				setStatusAction = new StringAction(SetStatus);
				setTextAction = new ControlStringAction(SetText);
				setVisibleAction = new ControlBoolAction(SetVisible);
				setEnabledAction = new ControlBoolAction(SetEnabled);
				// Registers the progress callback before the form loads, so progress reported
				// during the first phase reaches the bar.
				UpdateManager.SetProgressHandler(new UpdateManager.ProgressHandler(InvokeSetProgress));
				// Same initial status text that retry sets before restarting.
				statusLabel.Text = StringResolver.Get(-1673684236);
				// Marks characters 41 to 49 of the help text as the link. The click handler reads
				// this entry's LinkData, so this range must stay inside the label text.
				helpLinkLabel.Links.Add(41, 9, StringResolver.Get(-1673684319));
				// Shown as visited from the start so the link keeps a single color.
				helpLinkLabel.Links[0].Visited = true;
			}

			/// <summary>
			/// Disposes designer components, such as headlineLabel's container, along with the
			/// form.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}

			/// <summary>
			/// Creates every control with layout suspended. Content controls go into ContentPanel,
			/// and the four buttons go onto the form itself. Controls added earlier sit in front,
			/// so backgroundPicture, added last, is drawn behind the rest. The final SetChildIndex
			/// calls bring the buttons in front of ContentPanel, with launchButton frontmost.
			/// </summary>
			private void InitializeComponent()
			{
				components = new Container();
				ComponentResourceManager resources = new ComponentResourceManager(typeof(LauncherForm));
				retryButton = new ImageButton();
				launchButton = new ImageButton();
				cancelButton = new ImageButton();
				progressBar = new ProgressBarControl();
				progressFillStyle = new ProgressBarFillStyle();
				progressBorderStyle = new ProgressBarBorderStyle();
				progressHighlightStyle = new ProgressBarHighlightStyle();
				buttonStyle1 = new ButtonStyle();
				buttonStyle2 = new ButtonStyle();
				buttonStyle3 = new ButtonStyle();
				panelSkin = new PanelSkin();
				progressTickStyle = new ProgressTickStyle();
				buttonStyle4 = new ButtonStyle();
				progressTheme = new ProgressTheme();
				messageStyle = new MessageStyle();
				barStyle = new BarStyle();
				gaugeStyle1 = new GaugeStyle();
				gaugeStyle2 = new GaugeStyle();
				borderTheme = new BorderTheme();
				colorSkin = new ColorSkin();
				buttonSkin = new ButtonSkin();
				labelSkin = new LabelSkin();
				imageStyle = new ImageStyle();
				scrollSkin = new ScrollSkin();
				errorStyle = new ErrorStyle();
				themeBase = new ThemeBase();
				backgroundStyle = new BackgroundStyle();
				fontStyle = new FontStyle2();
				itemStyle = new ItemStyle();
				progressPicture = new PictureBox();
				completedPicture = new PictureBox();
				messagePanel = new MessagePanel();
				headlineLabel = new HeadlineLabel(components);
				backgroundPicture = new PictureBox();
				titleLabel = new Label();
				errorPicture = new PictureBox();
				closeButton = new ImageButton();
				helpLinkLabel = new LinkLabel();
				percentLabel = new Label();
				statusLabel = new Label();
				ContentPanel.SuspendLayout();
				((ISupportInitialize)progressPicture).BeginInit();
				((ISupportInitialize)completedPicture).BeginInit();
				((ISupportInitialize)backgroundPicture).BeginInit();
				((ISupportInitialize)errorPicture).BeginInit();
				SuspendLayout();
				ContentPanel.BackgroundImage = (Image)resources.GetObject(StringResolver.Get(-1673684131));
				ContentPanel.Controls.Add(percentLabel);
				ContentPanel.Controls.Add(progressBar);
				ContentPanel.Controls.Add(titleLabel);
				ContentPanel.Controls.Add(errorPicture);
				ContentPanel.Controls.Add(helpLinkLabel);
				ContentPanel.Controls.Add(statusLabel);
				ContentPanel.Controls.Add(completedPicture);
				ContentPanel.Controls.Add(progressPicture);
				ContentPanel.Controls.Add(headlineLabel);
				ContentPanel.Controls.Add(messagePanel);
				ContentPanel.Controls.Add(backgroundPicture);
				ContentPanel.Location = new Point(1, 80);
				ContentPanel.Size = new Size(533, 220);
				retryButton.BackColor = Color.Transparent;
				retryButton.BackgroundImage = (Image)resources.GetObject(StringResolver.Get(-1673684102));
				retryButton.BackgroundImageLayout = ImageLayout.Stretch;
				retryButton.SetCaption(StringResolver.Get(-1673684197));
				retryButton.SetDisabledImage((Image)resources.GetObject(StringResolver.Get(-1673684208)));
				retryButton.ForeColor = Color.FromArgb(19, 112, 190);
				retryButton.SetHoverImage((Image)resources.GetObject(StringResolver.Get(-1673684172)));
				retryButton.Location = new Point(372, 306);
				retryButton.Name = StringResolver.Get(-1673684006);
				retryButton.SetNormalImage((Image)resources.GetObject(StringResolver.Get(-1673683989)));
				retryButton.SetPressedImage((Image)resources.GetObject(StringResolver.Get(-1673683984)));
				retryButton.Size = new Size(97, 32);
				retryButton.TabIndex = 3;
				retryButton.SetBorderColor(Color.Empty);
				retryButton.SetBorderWidth(0);
				retryButton.Click += new EventHandler(retryButton_Click);
				launchButton.BackColor = Color.Transparent;
				launchButton.BackgroundImage = (Image)resources.GetObject(StringResolver.Get(-1673684074));
				launchButton.BackgroundImageLayout = ImageLayout.Stretch;
				launchButton.SetCaption(StringResolver.Get(-1673684042));
				launchButton.SetDisabledImage((Image)resources.GetObject(StringResolver.Get(-1673683893)));
				launchButton.Font = new Font(StringResolver.Get(-1673683858), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
				launchButton.ForeColor = Color.FromArgb(19, 112, 190);
				launchButton.SetHoverImage((Image)resources.GetObject(StringResolver.Get(-1673683869)));
				launchButton.Location = new Point(372, 306);
				launchButton.Name = StringResolver.Get(-1673683960);
				launchButton.SetNormalImage((Image)resources.GetObject(StringResolver.Get(-1673683944)));
				launchButton.SetPressedImage((Image)resources.GetObject(StringResolver.Get(-1673683908)));
				launchButton.Size = new Size(97, 32);
				launchButton.TabIndex = 1;
				launchButton.Tag = string.Empty;
				launchButton.SetBorderColor(Color.Empty);
				launchButton.SetBorderWidth(0);
				launchButton.Click += new EventHandler(launchButton_Click);
				cancelButton.BackColor = Color.Transparent;
				cancelButton.BackgroundImage = (Image)resources.GetObject(StringResolver.Get(-1673683775));
				cancelButton.BackgroundImageLayout = ImageLayout.Stretch;
				cancelButton.SetCaption(StringResolver.Get(-1673683743));
				cancelButton.SetDisabledImage((Image)resources.GetObject(StringResolver.Get(-1673683722)));
				cancelButton.ForeColor = Color.FromArgb(19, 112, 190);
				cancelButton.SetHoverImage((Image)resources.GetObject(StringResolver.Get(-1673683815)));
				cancelButton.Location = new Point(372, 306);
				cancelButton.Name = StringResolver.Get(-1673683778);
				cancelButton.SetNormalImage((Image)resources.GetObject(StringResolver.Get(-1673683634)));
				cancelButton.SetPressedImage((Image)resources.GetObject(StringResolver.Get(-1673683630)));
				cancelButton.Size = new Size(97, 32);
				cancelButton.TabIndex = 1;
				cancelButton.SetBorderColor(Color.Empty);
				cancelButton.SetBorderWidth(0);
				cancelButton.Click += new EventHandler(cancelButton_Click);
				progressBar.SetFillStyle(progressFillStyle);
				progressBar.SetBorderStyle(progressBorderStyle);
				progressBar.ForeColor = SystemColors.ControlText;
				progressBar.Location = new Point(57, 200);
				progressBar.SetAnimationSpeed(25);
				progressBar.SetMaximum(100);
				progressBar.SetStep(1);
				progressBar.SetDisplayMaximum(100);
				progressBar.SetTextPadding(0);
				progressBar.Name = StringResolver.Get(-1673683593);
				progressBar.SetMinimum(0);
				progressBar.SetHighlightStyle(progressHighlightStyle);
				progressBar.SetTextAlignment(ItemAlignment.Near);
				progressBar.SetShowText(false);
				progressBar.Size = new Size(411, 12);
				progressBar.TabIndex = 0;
				progressBar.SetValue(0);
				progressFillStyle.SetColor(Color.FromArgb(218, 217, 203));
				progressFillStyle.SetPalette(null);
				progressBorderStyle.SetBorderColor(Color.Transparent);
				progressBorderStyle.SetRounded(true);
				progressBorderStyle.SetBorderKind(ProgressBarBorderStyle.BorderKind.Solid);
				progressHighlightStyle.SetStartColor(Color.FromArgb(241, 217, 62));
				progressHighlightStyle.SetColorSource(null);
				progressHighlightStyle.SetEndColor(Color.FromArgb(241, 217, 62));
				progressHighlightStyle.SetOwner(null);
				buttonStyle1.SetStartAlpha(200);
				buttonStyle1.SetEndAlpha(100);
				buttonStyle1.SetAngle(90f);
				buttonStyle1.SetColor(Color.White);
				buttonStyle1.SetGlowSize(45);
				buttonStyle1.SetKind(ValueKind.Solid);
				buttonStyle1.SetNext(buttonStyle2);
				buttonStyle2.SetStartAlpha(230);
				buttonStyle2.SetEndAlpha(180);
				buttonStyle2.SetAngle(90f);
				buttonStyle2.SetColor(Color.FromArgb(0, 211, 40));
				buttonStyle2.SetGlowSize(55);
				buttonStyle2.SetKind(ValueKind.Gradient);
				buttonStyle2.SetNext(null);
				buttonStyle3.SetStartAlpha(240);
				buttonStyle3.SetEndAlpha(64);
				buttonStyle3.SetAngle(90f);
				buttonStyle3.SetColor(Color.White);
				buttonStyle3.SetGlowSize(45);
				buttonStyle3.SetKind(ValueKind.Solid);
				buttonStyle3.SetNext(null);
				panelSkin.SetBorderColor(Color.FromArgb(215, 215, 215));
				panelSkin.SetPalette(null);
				panelSkin.SetBackColor(Color.FromArgb(240, 240, 240));
				progressTickStyle.SetColor(Color.FromArgb(49, 129, 222));
				progressTickStyle.SetColorSource(null);
				progressTickStyle.SetOwner(null);
				buttonStyle4.SetStartAlpha(240);
				buttonStyle4.SetEndAlpha(0);
				buttonStyle4.SetAngle(90f);
				buttonStyle4.SetColor(Color.Silver);
				buttonStyle4.SetGlowSize(45);
				buttonStyle4.SetKind(ValueKind.Gradient);
				buttonStyle4.SetNext(null);
				progressTheme.SetFillColor(Color.FromArgb(147, 191, 104));
				progressTheme.SetColorSource(null);
				progressTheme.SetBackColor(Color.Silver);
				progressTheme.SetOwner(null);
				messageStyle.SetAlpha(128);
				messageStyle.SetColor(Color.White);
				messageStyle.SetSize(60);
				messageStyle.SetKind(ValueKind.Glow);
				messageStyle.SetNext(null);
				barStyle.SetStartAlpha(192);
				barStyle.SetEndAlpha(0);
				barStyle.SetColor(Color.White);
				barStyle.SetKind(ValueKind.Glow);
				barStyle.SetNext(null);
				barStyle.SetHeight(8);
				gaugeStyle1.SetStartAlpha(255);
				gaugeStyle1.SetEndAlpha(0);
				gaugeStyle1.SetColor(Color.FromArgb(147, 191, 104));
				gaugeStyle1.SetKind(ValueKind.Gradient);
				gaugeStyle1.SetNext(gaugeStyle2);
				gaugeStyle1.SetHeight(6);
				gaugeStyle2.SetStartAlpha(240);
				gaugeStyle2.SetEndAlpha(0);
				gaugeStyle2.SetColor(Color.FromArgb(147, 191, 104));
				gaugeStyle2.SetKind(ValueKind.Solid);
				gaugeStyle2.SetNext(barStyle);
				gaugeStyle2.SetHeight(6);
				borderTheme.SetBorderStyle(Border3DStyle.Flat);
				colorSkin.SetColor(Color.FromArgb(239, 237, 119));
				colorSkin.SetColorSource(null);
				colorSkin.SetOwner(null);
				buttonSkin.SetAlignment(LabelSkin.LabelAlignment.Left);
				buttonSkin.SetPalette(null);
				labelSkin.SetAlignment(LabelSkin.LabelAlignment.Left);
				labelSkin.SetColorSource(null);
				labelSkin.SetOwner(null);
				imageStyle.SetColor(Color.FromArgb(239, 237, 119));
				imageStyle.SetColorSource(null);
				imageStyle.SetOwner(null);
				scrollSkin.SetColor(Color.FromArgb(239, 237, 119));
				scrollSkin.SetColorSource(null);
				scrollSkin.SetOwner(null);
				errorStyle.SetColorSource(null);
				errorStyle.SetErrorColor(Color.FromArgb(255, 128, 128));
				errorStyle.SetOkColor(Color.FromArgb(128, 255, 128));
				errorStyle.SetOwner(null);
				themeBase.SetPalette(null);
				backgroundStyle.SetPalette(null);
				itemStyle.SetColorSource(null);
				itemStyle.SetOwner(null);
				itemStyle.SetRenderMode(ItemStyle.RenderMode.AntiAlias);
				itemStyle.SetAntiAlias(true);
				progressPicture.Image = (Image)resources.GetObject(StringResolver.Get(-1673683710));
				progressPicture.InitialImage = null;
				progressPicture.Location = new Point(75, -9);
				progressPicture.Name = StringResolver.Get(-1673683670);
				progressPicture.Size = new Size(380, 155);
				progressPicture.TabIndex = 5;
				progressPicture.TabStop = false;
				completedPicture.BackColor = Color.Transparent;
				completedPicture.ErrorImage = null;
				completedPicture.Image = ImageCatalog.GetCompletedImage();
				completedPicture.InitialImage = null;
				completedPicture.Location = new Point(271, 32);
				completedPicture.Name = StringResolver.Get(-1673683656);
				completedPicture.Size = new Size(241, 188);
				completedPicture.TabIndex = 8;
				completedPicture.TabStop = false;
				messagePanel.BackColor = Color.Transparent;
				messagePanel.ForeColor = Color.FromArgb(56, 56, 56);
				messagePanel.Location = new Point(0, 0);
				messagePanel.Margin = new Padding(0);
				messagePanel.Name = StringResolver.Get(-1673683489);
				messagePanel.Size = new Size(350, 130);
				messagePanel.TabIndex = 9;
				messagePanel.Visible = false;
				headlineLabel.ForeColor = Color.FromArgb(51, 51, 51);
				headlineLabel.SetIndent(8);
				headlineLabel.Location = new Point(0, 0);
				headlineLabel.Name = StringResolver.Get(-1673683481);
				headlineLabel.Size = new Size(310, 22);
				headlineLabel.TabIndex = 10;
				headlineLabel.Text = StringResolver.Get(-1673683472);
				backgroundPicture.BackColor = Color.Transparent;
				backgroundPicture.Location = new Point(0, 0);
				backgroundPicture.Name = StringResolver.Get(-1673683567);
				backgroundPicture.Size = new Size(533, 220);
				backgroundPicture.TabIndex = 7;
				backgroundPicture.TabStop = false;
				titleLabel.AutoSize = true;
				titleLabel.BackColor = Color.Transparent;
				titleLabel.Font = new Font(StringResolver.Get(-1673683547), 12f, FontStyle.Bold, GraphicsUnit.Point, 134);
				titleLabel.ForeColor = Color.FromArgb(51, 51, 51);
				titleLabel.Location = new Point(55, 46);
				titleLabel.Name = StringResolver.Get(-1673683526);
				titleLabel.Size = new Size(110, 16);
				titleLabel.TabIndex = 11;
				titleLabel.Text = StringResolver.Get(-1673683381);
				errorPicture.BackColor = Color.Transparent;
				errorPicture.ErrorImage = null;
				errorPicture.Image = ImageCatalog.GetFailedImage();
				errorPicture.InitialImage = null;
				errorPicture.Location = new Point(366, 92);
				errorPicture.Margin = new Padding(0);
				errorPicture.Name = StringResolver.Get(-1673683368);
				errorPicture.Size = new Size(216, 110);
				errorPicture.TabIndex = 8;
				errorPicture.TabStop = false;
				closeButton.BackColor = Color.Transparent;
				closeButton.BackgroundImage = (Image)resources.GetObject(StringResolver.Get(-1673683330));
				closeButton.BackgroundImageLayout = ImageLayout.Stretch;
				closeButton.SetCaption(StringResolver.Get(-1673683427));
				closeButton.SetDisabledImage((Image)resources.GetObject(StringResolver.Get(-1673683412)));
				closeButton.ForeColor = Color.FromArgb(19, 112, 190);
				closeButton.SetHoverImage((Image)resources.GetObject(StringResolver.Get(-1673683250)));
				closeButton.Location = new Point(372, 306);
				closeButton.Name = StringResolver.Get(-1673683246);
				closeButton.SetNormalImage((Image)resources.GetObject(StringResolver.Get(-1673683231)));
				closeButton.SetPressedImage((Image)resources.GetObject(StringResolver.Get(-1673683324)));
				closeButton.Size = new Size(97, 32);
				closeButton.TabIndex = 5;
				closeButton.SetBorderColor(Color.Empty);
				closeButton.SetBorderWidth(0);
				closeButton.Click += new EventHandler(closeButton_Click);
				helpLinkLabel.AutoSize = true;
				helpLinkLabel.BackColor = Color.Transparent;
				helpLinkLabel.LinkArea = new LinkArea(0, 0);
				helpLinkLabel.Location = new Point(55, 75);
				helpLinkLabel.Name = StringResolver.Get(-1673683288);
				helpLinkLabel.Size = new Size(389, 84);
				helpLinkLabel.TabIndex = 12;
				helpLinkLabel.Text = StringResolver.Get(-1673683121);
				helpLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(helpLinkLabel_LinkClicked);
				percentLabel.BackColor = Color.White;
				percentLabel.Location = new Point(438, 183);
				percentLabel.Name = StringResolver.Get(-1673683042);
				percentLabel.Size = new Size(30, 12);
				percentLabel.TabIndex = 13;
				percentLabel.TextAlign = ContentAlignment.TopRight;
				statusLabel.AutoSize = true;
				statusLabel.BackColor = Color.Transparent;
				statusLabel.Font = new Font(StringResolver.Get(-1673683858), 9f);
				statusLabel.ForeColor = Color.FromArgb(56, 56, 56);
				statusLabel.Location = new Point(64, 50);
				statusLabel.Name = StringResolver.Get(-1673683029);
				statusLabel.Size = new Size(149, 12);
				statusLabel.TabIndex = 2;
				statusLabel.Text = StringResolver.Get(-1673683010);
				AutoScaleDimensions = new SizeF(6f, 12f);
				AutoScaleMode = AutoScaleMode.Font;
				ClientSize = new Size(535, 360);
				Controls.Add(launchButton);
				Controls.Add(closeButton);
				Controls.Add(cancelButton);
				Controls.Add(retryButton);
				Icon = (Icon)resources.GetObject(StringResolver.Get(-1673682849));
				Location = new Point(0, 0);
				SetTitleImage(ImageCatalog.GetLogo());
				MaximizeBox = false;
				Name = StringResolver.Get(-1673682834);
				ShowIcon = false;
				SetMinimizable(false);
				Text = string.Empty;
				Load += new EventHandler(LauncherForm_Load);
				Controls.SetChildIndex(ContentPanel, 0);
				Controls.SetChildIndex(retryButton, 0);
				Controls.SetChildIndex(cancelButton, 0);
				Controls.SetChildIndex(closeButton, 0);
				Controls.SetChildIndex(launchButton, 0);
				ContentPanel.ResumeLayout(false);
				ContentPanel.PerformLayout();
				((ISupportInitialize)progressPicture).EndInit();
				((ISupportInitialize)completedPicture).EndInit();
				((ISupportInitialize)backgroundPicture).EndInit();
				((ISupportInitialize)errorPicture).EndInit();
				ResumeLayout(false);
			}

			/// <summary>
			/// Plain setters like this one are the UI-thread targets of the Invoke wrappers and
			/// should not be called directly from another thread.
			/// </summary>
			private void SetText(Control control, string text)
			{
				control.Text = text;
			}

			private void SetEnabled(Control control, bool enabled)
			{
				control.Enabled = enabled;
			}

			/// <summary>
			/// Blocks the caller until the control's owning thread has applied the value.
			/// </summary>
			private void InvokeSetEnabled(Control control, bool enabled)
			{
				control.Invoke(setEnabledAction, new object[] { control, enabled });
			}

			/// <summary>
			/// The percent label shows the number followed by a resolved suffix. For example, 42
			/// gives "42" plus that suffix, and the bar, whose range is set to 0–100 in
			/// InitializeComponent, moves to 42.
			/// </summary>
			private void SetProgress(int progress)
			{
				percentLabel.Text = progress + StringResolver.Get(-1673682820);
				progressBar.SetValue(progress);
			}

			/// <summary>
			/// Uses the progress bar's Invoke, so this can be passed to UpdateManager and called
			/// from any thread. It blocks until the UI thread has applied the value.
			/// </summary>
			private void InvokeSetProgress(int progress)
			{
				progressBar.Invoke(setProgressAction, new object[] { progress });
			}

			private void SetStatus(string status)
			{
				statusLabel.Text = status;
			}

			/// <summary>
			/// Marshals the text change to the UI thread with a blocking Invoke, so the label is
			/// updated before this returns. Unchanged leaves the visible controls as they are; any
			/// other state rebuilds the whole layout.
			/// </summary>
			private void UpdateStatus(string status, UiState state)
			{
				statusLabel.Invoke(setStatusAction, new object[] { status });
				if (state == UiState.Unchanged)
				{
					return;
				}
				ApplyState(state);
			}

			private void SetVisible(Control control, bool visible)
			{
				control.Visible = visible;
			}

			/// <summary>
			/// Each state sets the visibility of every control it manages, so the result does not
			/// depend on the previous state. States not listed are a no-op.
			/// </summary>
			private void ApplyState(UiState state)
			{
				// messagePanel and headlineLabel are not in these lists; only ShowCompletedContent
				// toggles them, so Running and Failed leave them as they were.
				switch (state)
				{
					// Running shows the cancel button, bar, percent label, progress image and
					// status label, and hides the other buttons and images.
					case UiState.Running:
						InvokeSetVisible(cancelButton, true);
						InvokeSetVisible(progressBar, true);
						InvokeSetVisible(percentLabel, true);
						InvokeSetVisible(retryButton, false);
						InvokeSetVisible(closeButton, false);
						InvokeSetVisible(launchButton, false);
						InvokeSetVisible(progressPicture, true);
						InvokeSetVisible(completedPicture, false);
						InvokeSetVisible(errorPicture, false);
						InvokeSetVisible(titleLabel, false);
						InvokeSetVisible(statusLabel, true);
						InvokeSetVisible(helpLinkLabel, false);
						Invoke(new VoidAction(ShowRunningLayout));
						break;
					// Failed leaves closeButton as the only visible button and shows the error
					// image, title and help link, while hiding the status label.
					case UiState.Failed:
						InvokeSetVisible(cancelButton, false);
						InvokeSetVisible(progressBar, false);
						InvokeSetVisible(percentLabel, false);
						InvokeSetVisible(retryButton, false);
						InvokeSetVisible(closeButton, true);
						InvokeSetVisible(launchButton, false);
						InvokeSetVisible(progressPicture, false);
						InvokeSetVisible(completedPicture, false);
						InvokeSetVisible(errorPicture, true);
						InvokeSetVisible(titleLabel, true);
						InvokeSetVisible(statusLabel, false);
						InvokeSetVisible(helpLinkLabel, true);
						Invoke(new VoidAction(ShowFailedLayout));
						break;
					// Completed shows both launchButton and closeButton, along with the completed
					// image, title and status label.
					case UiState.Completed:
						InvokeSetVisible(cancelButton, false);
						InvokeSetVisible(progressBar, false);
						InvokeSetVisible(percentLabel, false);
						InvokeSetVisible(retryButton, false);
						InvokeSetVisible(closeButton, true);
						InvokeSetVisible(launchButton, true);
						InvokeSetVisible(progressPicture, false);
						InvokeSetVisible(completedPicture, true);
						InvokeSetVisible(errorPicture, false);
						InvokeSetVisible(titleLabel, true);
						InvokeSetVisible(statusLabel, true);
						InvokeSetVisible(helpLinkLabel, false);
						Invoke(new VoidAction(ShowCompletedLayout));
						// Runs after the completed layout so it can override completedPicture and
						// progressPicture depending on showMessage.
						ShowCompletedContent();
						break;
				}
			}

			/// <summary>
			/// Control.Invoke runs the delegate directly when already on the UI thread, so this
			/// works from the event thread and from button handlers.
			/// </summary>
			private void InvokeSetVisible(Control control, bool visible)
			{
				control.Invoke(setVisibleAction, new object[] { control, visible });
			}

			private void InvokeSetText(Control control, string text)
			{
				control.Invoke(setTextAction, new object[] { control, text });
			}

			/// <summary>
			/// Only the first start subscribes. Retry passes false, because adding the handler
			/// again would run every phase change twice.
			/// </summary>
			private void StartUpdate(bool subscribe)
			{
				// The Running view is applied before Start, so it is on screen before the first
				// phase event arrives.
				ApplyState(UiState.Running);
				if (subscribe)
				{
					UpdateManager.GetInstance().PropertyChanged += new PropertyChangedEventHandler(UpdateManager_PropertyChanged);
				}
				// Start is called statically, while the subscription above uses the instance
				// returned by GetInstance.
				UpdateManager.Start();
			}

			private void ShowCompletedContent()
			{
				InvokeSetVisible(progressPicture, false);
				// When showMessage is set, the message panel takes the place of the completed
				// image. Otherwise the reverse applies. Exactly one of the two is shown.
				if (showMessage)
				{
					InvokeSetVisible(messagePanel, true);
					InvokeSetVisible(headlineLabel, true);
					InvokeSetVisible(completedPicture, false);
					return;
				}
				InvokeSetVisible(messagePanel, false);
				InvokeSetVisible(headlineLabel, false);
				InvokeSetVisible(completedPicture, true);
			}

			private void cancelButton_Click(object sender, EventArgs e)
			{
				// Cancelling needs OK in the confirmation box. Dismissing the box leaves the
				// update running.
				if (MessageBox.Show(this, StringResolver.Get(-1673682828), StringResolver.Get(-1673682915), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
				{
					// The updater is told to cancel before Application.Exit closes the forms.
					UpdateManager.Cancel();
					Application.Exit();
				}
			}

			/// <summary>
			/// The process exits in every case, even when the start fails. The versioned path is
			/// preferred, and the fallback path is used only when that file does not exist.
			/// </summary>
			private void launchButton_Click(object sender, EventArgs e)
			{
				try
				{
					// The format string receives the app directory and the version as its two
					// arguments; the fallback below uses only the directory.
					string path = string.Format(StringResolver.Get(-1673682926), AppPaths.GetAppDirectory(), AppVersion.GetVersion());
					if (File.Exists(path))
					{
						Process.Start(path);
					}
					else
					{
						Process.Start(string.Format(StringResolver.Get(-1673682912), AppPaths.GetAppDirectory()));
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					Application.Exit();
				}
			}

			private void retryButton_Click(object sender, EventArgs e)
			{
				// Resets the bar before the Running layout becomes visible again, so a retry
				// starts from 0 instead of the last value.
				InvokeSetProgress(0);
				UpdateStatus(StringResolver.Get(-1673684236), UiState.Running);
				StartUpdate(false);
			}

			private void LauncherForm_Load(object sender, EventArgs e)
			{
				// Keeps the launcher above other windows for its whole lifetime. The update starts
				// only once the form has loaded, so the controls already have handles for Invoke.
				TopMost = true;
				StartUpdate(true);
			}

			/// <summary>
			/// Unlike cancel, closing asks for no confirmation; ExitHelper.Run is called with a
			/// resolved argument before the exit.
			/// </summary>
			private void closeButton_Click(object sender, EventArgs e)
			{
				ExitHelper.Run(StringResolver.Get(-1673682750));
				Application.Exit();
			}

			private void helpLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
			{
				// LinkData is the URL string stored with the single link added in the constructor.
				OpenUrl(e.Link.LinkData.ToString());
			}

			/// <summary>
			/// Any failure to start the URL is reported with a message box instead of being thrown
			/// to the link event.
			/// </summary>
			public void OpenUrl(string url)
			{
				try
				{
					Process.Start(url);
				}
				catch (Exception)
				{
					MessageBox.Show(StringResolver.Get(-1673682700));
				}
			}

			/// <summary>
			/// Each layout method moves statusLabel and touches form members, so it must run on the
			/// UI thread, which is why ApplyState calls it through Invoke.
			/// </summary>
			private void ShowRunningLayout()
			{
				statusLabel.Location = new Point(57, 180);
				SetBusy(true);
			}

			private void ShowFailedLayout()
			{
				// Both tasks are started through ThreadRunner, so any exception from
				// ThrowStoredError is raised on that thread and not inside this layout call.
				ThreadRunner.Start(new ThreadStart(StartupTasks.OnFailed), StringResolver.Get(-1673672231));
				ThreadRunner.Start(new ThreadStart(ThrowStoredError), StringResolver.Get(-1673672231));
				// The failed title replaces the completed title that ShowCompletedLayout sets.
				titleLabel.Text = StringResolver.Get(-1673682587);
				statusLabel.Location = new Point(64, 80);
				SetBusy(false);
			}

			private void ShowCompletedLayout()
			{
				titleLabel.Text = StringResolver.Get(-1673683381);
				statusLabel.Location = new Point(64, 80);
				SetBusy(false);
			}

			/// <summary>
			/// Reads a file in the app directory. If it is missing, this returns quietly; otherwise
			/// it throws an Exception whose message is the file's whole text, and an empty file
			/// gives an empty message.
			/// </summary>
			private static void ThrowStoredError()
			{
				string path = Path.Combine(AppPaths.GetAppDirectory(), StringResolver.Get(-1673687664));
				if (!File.Exists(path))
				{
					return;
				}
				string message = File.ReadAllText(path);
				throw new Exception(message);
			}

			/// <summary>
			/// Handles only the one property name it checks; other property changes are ignored.
			/// Any exception thrown while reacting, including from Invoke, is swallowed so a UI
			/// failure cannot propagate back into the UpdateManager that raised the event.
			/// </summary>
			private void UpdateManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				try
				{
					if (e.PropertyName == StringResolver.Get(-1673672842))
					{
						// If the sender is not an UpdateManager, manager is null and GetPhase
						// throws, which the outer catch swallows.
						UpdateManager manager = sender as UpdateManager;
						// Downloading, Installing and Finishing each pause the raising thread for
						// one second; Verifying and CleaningUp change only the status text.
						switch (manager.GetPhase())
						{
							case UpdatePhase.Checking:
								ThreadRunner.Start(new ThreadStart(StartupTasks.OnChecking), StringResolver.Get(-1673672231));
								UpdateStatus(StringResolver.Get(-1673682674), UiState.Running);
								break;
							case UpdatePhase.Downloading:
								ThreadRunner.Start(new ThreadStart(StartupTasks.OnDownloading), StringResolver.Get(-1673672231));
								UpdateStatus(StringResolver.Get(-1673682671), UiState.Running);
								// Holds the raising thread for one second after the status text is
								// shown, so the step stays visible before the next phase can be
								// reported.
								Thread.Sleep(1000);
								break;
							// No startup task is started for this phase.
							case UpdatePhase.Verifying:
								UpdateStatus(StringResolver.Get(-1673682492), UiState.Running);
								break;
							case UpdatePhase.Installing:
								ThreadRunner.Start(new ThreadStart(StartupTasks.OnInstalling), StringResolver.Get(-1673672231));
								UpdateStatus(StringResolver.Get(-1673682453), UiState.Running);
								// Same one-second hold as in Downloading, applied after the
								// installing status is shown.
								Thread.Sleep(1000);
								break;
							case UpdatePhase.CleaningUp:
								UpdateStatus(StringResolver.Get(-1673682556), UiState.Running);
								break;
							case UpdatePhase.Finishing:
								// Forces the bar and label to 100 at Finishing, whatever the last
								// reported value was, so the completed view never follows a
								// partial percentage.
								InvokeSetProgress(100);
								UpdateStatus(StringResolver.Get(-1673682521), UiState.Running);
								Thread.Sleep(1000);
								break;
							case UpdatePhase.Failed:
								// The status text is cleared here even though the Failed state
								// hides the status label.
								UpdateStatus(string.Empty, UiState.Failed);
								break;
							case UpdatePhase.Completed:
								// UiState.Completed also runs ShowCompletedContent, which picks
								// the message panel or the completed image.
								ThreadRunner.Start(new ThreadStart(StartupTasks.OnCompleted), StringResolver.Get(-1673672231));
								UpdateStatus(StringResolver.Get(-1673682510), UiState.Completed);
								break;
						}
					}
				}
				catch
				{
				}
			}
}
