/*
 * A launcher form that runs an update check and shows its progress. On load it subscribes to
 * PropertyChanged on the UpdateManager instance and starts the manager. Each phase notification is
 * mapped to a status text and a UiState, while progress values arrive through the static handler
 * set in the constructor. These updates come from non-UI threads, so every control change goes
 * through a reused delegate and a blocking Control.Invoke. SetState then runs one layout method on
 * the form thread. The buttons either leave the app or restart the check: Cancel asks for
 * confirmation, Install starts an installer, Finish runs ExitHelper, and Retry resets the form and
 * starts the manager again.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

public sealed class LauncherForm2 : BaseForm
{
    /// <summary>
    /// These five delegate fields are created once in the constructor and passed to every Invoke
    /// call. Each one wraps one of the plain setter methods below.
    /// </summary>
    private readonly IntAction progressAction;
    private readonly StringAction statusAction;
    private readonly ControlStringAction textAction;
    private readonly ControlBoolAction visibleAction;
    private readonly ControlBoolAction enabledAction;
    /// <summary>
    /// This flag chooses between the message panel and the completed image in ShowCompletedContent.
    /// It starts as false.
    /// </summary>
    private bool showDetails;
    /// <summary>
    /// This container is disposed in Dispose. headlineLabel is constructed with it.
    /// </summary>
    private IContainer components;
    private ProgressBarControl progressBar;
    private ProgressBarFillStyle progressFill;
    private ProgressBarBorderStyle progressBorder;
    private ProgressBarHighlightStyle progressHighlight;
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
    private ProgressTickStyle tickStyle;
    private GaugeStyle gaugeStyle;
    private GaugeStyle gaugeStyle2;
    private BarStyle barStyle;
    private MessageStyle messageStyle;
    private ButtonStyle buttonStyle;
    private ButtonStyle buttonStyle2;
    private ButtonStyle buttonStyle3;
    private ButtonStyle buttonStyle4;
    private BackgroundStyle backgroundStyle;
    private FontStyle2 fontStyle;
    private ItemStyle itemStyle;
    private ImageButton retryButton;
    private ImageButton installButton;
    private ImageButton cancelButton;
    private PictureBox busyPicture;
    private PictureBox completedPicture;
    private MessagePanel messagePanel;
    private HeadlineLabel headlineLabel;
    private PictureBox backgroundPicture;
    private Label titleLabel;
    private PictureBox errorPicture;
    private ImageButton finishButton;
    private LinkLabel infoLink;
    private Label percentLabel;
    private Label statusLabel;

    public LauncherForm2()
    {
        // InitializeComponent must run first, because the lines below use messagePanel,
        // statusLabel and infoLink, which it creates.
        InitializeComponent();
        // The panel is bound to the headline so both are toggled together by ShowCompletedContent.
        messagePanel.SetHeadline(headlineLabel);
        progressAction = new IntAction(SetProgress);
        statusAction = new StringAction(SetStatus);
        textAction = new ControlStringAction(SetText);
        visibleAction = new ControlBoolAction(SetVisible);
        enabledAction = new ControlBoolAction(SetEnabled);
        // The static progress handler is replaced by this form's ReportProgress. Only the latest
        // form receives progress.
        UpdateManager.SetProgressHandler(new UpdateManager.ProgressHandler(ReportProgress));
        // OnRetryClick reports the same resolved string, so a retry returns the label to this
        // starting text.
        statusLabel.Text = StringResolver.Get(-1673684236);
        // This link covers 9 characters from offset 41 of the text set in InitializeComponent.
        // Shortening that text below 50 characters breaks the range.
        infoLink.Links.Add(41, 9, StringResolver.Get(-1673684319));
        // It is marked visited so it starts in the visited link colour.
        infoLink.Links[0].Visited = true;
    }

    /// <summary>
    /// This is reached only through textAction, so it runs on the control's thread.
    /// </summary>
    private void SetText(Control control, String text)
    {
        control.Text = text;
    }

    private void SetEnabled(Control control, Boolean enabled)
    {
        control.Enabled = enabled;
    }

    /// <summary>
    /// This marshals Enabled onto the control's UI thread through Invoke, which blocks until the
    /// set completes.
    /// </summary>
    private void InvokeSetEnabled(Control control, Boolean enabled)
    {
        control.Invoke(enabledAction, new Object[] { control, enabled });
    }

    /// <summary>
    /// The value is shown both as label text with a suffix and on the bar. The bar is set up for
    /// 0–100.
    /// </summary>
    private void SetProgress(Int32 value)
    {
        // The label shows the number followed by a resolved suffix, so 42 is shown as "42" plus
        // that suffix.
        percentLabel.Text = value + StringResolver.Get(-1673682820);
        progressBar.SetValue(value);
    }

    /// <summary>
    /// This is called from monitor and worker threads, so the bar is updated through Invoke on its
    /// owning thread.
    /// </summary>
    private void ReportProgress(Int32 value)
    {
        // OnRetryClick calls this on the UI thread as well, and there Invoke runs the delegate
        // directly.
        progressBar.Invoke(progressAction, new Object[] { value });
    }

    private void SetStatus(String status)
    {
        statusLabel.Text = status;
    }

    /// <summary>
    /// The status text always updates. The state-driven visibility switch runs only when the state
    /// is not Unchanged.
    /// </summary>
    private void ReportStatus(String status, UiState state)
    {
        // The text is set before the state check, so an Unchanged state still updates the label.
        statusLabel.Invoke(statusAction, new Object[] { status });
        if (state == UiState.Unchanged)
        {
            return;
        }
        SetState(state);
    }

    private void SetVisible(Control control, Boolean visible)
    {
        control.Visible = visible;
    }

    /// <summary>
    /// Each state sets every toggled control explicitly, so the result does not depend on the
    /// previous state. Unknown states do nothing.
    /// </summary>
    private void SetState(UiState state)
    {
        switch (state)
        {
            case UiState.Running:
                ShowControl(cancelButton, true);
                ShowControl(progressBar, true);
                ShowControl(percentLabel, true);
                ShowControl(retryButton, false);
                ShowControl(finishButton, false);
                ShowControl(installButton, false);
                ShowControl(busyPicture, true);
                ShowControl(completedPicture, false);
                ShowControl(errorPicture, false);
                ShowControl(titleLabel, false);
                ShowControl(statusLabel, true);
                ShowControl(infoLink, false);
                // Layout changes are marshalled to the form thread because this may run off the UI
                // thread.
                this.Invoke(new UiStateAction(ShowBusyLayout));
                return;
            case UiState.Failed:
                ShowControl(cancelButton, false);
                ShowControl(progressBar, false);
                ShowControl(percentLabel, false);
                ShowControl(retryButton, false);
                ShowControl(finishButton, true);
                ShowControl(installButton, false);
                ShowControl(busyPicture, false);
                ShowControl(completedPicture, false);
                ShowControl(errorPicture, true);
                // Failed shows the title and link and hides status. Completed shows status and
                // title together, so the user sees the status text under the headline.
                ShowControl(titleLabel, true);
                ShowControl(statusLabel, false);
                ShowControl(infoLink, true);
                this.Invoke(new UiStateAction(ShowFailedLayout));
                return;
            case UiState.Completed:
                ShowControl(cancelButton, false);
                ShowControl(progressBar, false);
                ShowControl(percentLabel, false);
                ShowControl(retryButton, false);
                ShowControl(finishButton, true);
                ShowControl(installButton, true);
                ShowControl(busyPicture, false);
                ShowControl(completedPicture, true);
                ShowControl(errorPicture, false);
                ShowControl(titleLabel, true);
                ShowControl(statusLabel, true);
                ShowControl(infoLink, false);
                this.Invoke(new UiStateAction(ShowCompletedLayout));
                // This runs after the layout Invoke and sets busyPicture and completedPicture
                // again. When showDetails is set, it overrides the completedPicture visibility
                // chosen just above.
                ShowCompletedContent();
                return;
        }
    }

    /// <summary>
    /// Each visibility change is a separate blocking Invoke, applied in the listed order.
    /// </summary>
    private void ShowControl(Control control, Boolean visible)
    {
        control.Invoke(visibleAction, new Object[] { control, visible });
    }

    private void InvokeSetText(Control control, String text)
    {
        // This blocks until the text is set, the same way ShowControl does.
        control.Invoke(textAction, new Object[] { control, text });
    }

    /// <summary>
    /// This switches the UI to checking before starting the monitor, so the first phase
    /// notifications land on a busy layout.
    /// </summary>
    private void StartCheck(Boolean subscribe)
    {
        SetState(UiState.Running);
        if (subscribe)
        {
            UpdateManager.GetInstance().PropertyChanged += OnMonitorPropertyChanged;
        }
        // Start is called on every call to StartCheck, both at load and on each retry.
        UpdateManager.Start();
    }

    /// <summary>
    /// This is called only from the Completed state. With showDetails off, the completed image shows
    /// instead of the message panel.
    /// </summary>
    private void ShowCompletedContent()
    {
        ShowControl(busyPicture, false);
        if (showDetails)
        {
            ShowControl(messagePanel, true);
            ShowControl(headlineLabel, true);
            ShowControl(completedPicture, false);
        }
        else
        {
            ShowControl(messagePanel, false);
            ShowControl(headlineLabel, false);
            ShowControl(completedPicture, true);
        }
    }

    private void OnCancelClick(object sender, EventArgs e)
    {
        // Passing this as the owner makes the confirmation modal to the launcher window.
        if (MessageBox.Show(this, StringResolver.Get(-1673682828), StringResolver.Get(-1673682915), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
        {
            // The monitor is cancelled before exit so background update work is told to stop
            // first.
            UpdateManager.Cancel();
            // Exit happens only when the user confirms with OK. Cancel leaves the update running.
            Application.Exit();
        }
    }

    private void OnInstallClick(object sender, EventArgs e)
    {
        try
        {
            try
            {
                // The resolved format string gets the app directory as argument 0 and the version
                // as argument 1.
                string path = string.Format(StringResolver.Get(-1673682926), AppPaths.GetAppDirectory(), AppVersion.GetVersion());
                // This prefers the versioned file built from the app directory and version.
                // Otherwise it falls back to a second path built from the app directory alone.
                if (File.Exists(path))
                {
                    Process.Start(path);
                }
                else
                {
                    // The fallback path is started without an existence check. If it fails, the
                    // empty catch below absorbs the exception.
                    Process.Start(string.Format(StringResolver.Get(-1673682912), AppPaths.GetAppDirectory()));
                }
            }
            catch (Exception)
            {
            }
        }
        finally
        {
            // The launcher exits in every case, including when starting the installer throws,
            // which is swallowed.
            Application.Exit();
        }
    }

    private void OnRetryClick(object sender, EventArgs e)
    {
        // The bar is reset before state changes so a retry starts from 0 rather than the previous
        // run's value.
        ReportProgress(0);
        ReportStatus(StringResolver.Get(-1673684236), UiState.Running);
        // The handler was attached on load, so subscribing again here would deliver every phase
        // change twice.
        StartCheck(false);
    }

    private void OnFormLoad(object sender, EventArgs e)
    {
        // TopMost keeps the launcher above other windows while the check runs.
        base.TopMost = true;
        // This is the only subscribe call, made once per form load.
        StartCheck(true);
    }

    private void OnFinishClick(object sender, EventArgs e)
    {
        // The helper runs before exit. Application.Exit is reached only if the helper returns
        // without throwing.
        ExitHelper.Run(StringResolver.Get(-1673682750));
        Application.Exit();
    }

    private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // LinkData is the resolved string attached in the constructor. Only link 0 exists, so that
        // is always the one opened.
        OpenUrl(e.Link.LinkData.ToString());
    }

    /// <summary>
    /// A failing Process.Start is reported in a message box instead of propagating to the click
    /// handler.
    /// </summary>
    public void OpenUrl(String url)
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

    protected override void Dispose(Boolean disposing)
    {
        // components is released only on an explicit Dispose, not from a finalizer, and only if
        // InitializeComponent created it.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// This builds every child control and style object, with resources looked up under the
    /// LauncherForm type. All four buttons share location 372,306 and size 97x32, so visibility in
    /// SetState decides which one is seen. The SetChildIndex calls at the end bring installButton
    /// to the front, followed by finishButton, cancelButton and retryButton. The progress bar is
    /// configured for 0 to 100 with step 1, which matches ReportProgress(100) in the Finishing
    /// phase.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(LauncherForm));
        retryButton = new ImageButton();
        installButton = new ImageButton();
        cancelButton = new ImageButton();
        progressBar = new ProgressBarControl();
        progressFill = new ProgressBarFillStyle();
        progressBorder = new ProgressBarBorderStyle();
        progressHighlight = new ProgressBarHighlightStyle();
        buttonStyle = new ButtonStyle();
        buttonStyle2 = new ButtonStyle();
        buttonStyle3 = new ButtonStyle();
        panelSkin = new PanelSkin();
        tickStyle = new ProgressTickStyle();
        buttonStyle4 = new ButtonStyle();
        progressTheme = new ProgressTheme();
        messageStyle = new MessageStyle();
        barStyle = new BarStyle();
        gaugeStyle = new GaugeStyle();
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
        busyPicture = new PictureBox();
        completedPicture = new PictureBox();
        messagePanel = new MessagePanel();
        headlineLabel = new HeadlineLabel(components);
        backgroundPicture = new PictureBox();
        titleLabel = new Label();
        errorPicture = new PictureBox();
        finishButton = new ImageButton();
        infoLink = new LinkLabel();
        percentLabel = new Label();
        statusLabel = new Label();
        ContentPanel.SuspendLayout();
        ((ISupportInitialize)busyPicture).BeginInit();
        ((ISupportInitialize)completedPicture).BeginInit();
        ((ISupportInitialize)backgroundPicture).BeginInit();
        ((ISupportInitialize)errorPicture).BeginInit();
        SuspendLayout();
        ContentPanel.BackgroundImage = (Image)componentResourceManager.GetObject(StringResolver.Get(-1673684131));
        ContentPanel.Controls.Add(percentLabel);
        ContentPanel.Controls.Add(progressBar);
        ContentPanel.Controls.Add(titleLabel);
        ContentPanel.Controls.Add(errorPicture);
        ContentPanel.Controls.Add(infoLink);
        ContentPanel.Controls.Add(statusLabel);
        ContentPanel.Controls.Add(completedPicture);
        ContentPanel.Controls.Add(busyPicture);
        ContentPanel.Controls.Add(headlineLabel);
        ContentPanel.Controls.Add(messagePanel);
        ContentPanel.Controls.Add(backgroundPicture);
        ContentPanel.Location = new Point(1, 80);
        ContentPanel.Size = new Size(533, 220);
        retryButton.BackColor = Color.Transparent;
        retryButton.BackgroundImage = (Image)componentResourceManager.GetObject(StringResolver.Get(-1673684102));
        retryButton.BackgroundImageLayout = ImageLayout.Stretch;
        retryButton.SetCaption(StringResolver.Get(-1673684197));
        retryButton.SetDisabledImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673684208)));
        retryButton.ForeColor = Color.FromArgb(19, 112, 190);
        retryButton.SetHoverImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673684172)));
        retryButton.Location = new Point(372, 306);
        retryButton.Name = StringResolver.Get(-1673684006);
        retryButton.SetNormalImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683989)));
        retryButton.SetPressedImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683984)));
        retryButton.Size = new Size(97, 32);
        retryButton.TabIndex = 3;
        retryButton.SetBorderColor(Color.Empty);
        retryButton.SetBorderWidth(0);
        retryButton.Click += OnRetryClick;
        installButton.BackColor = Color.Transparent;
        installButton.BackgroundImage = (Image)componentResourceManager.GetObject(StringResolver.Get(-1673684074));
        installButton.BackgroundImageLayout = ImageLayout.Stretch;
        installButton.SetCaption(StringResolver.Get(-1673684042));
        installButton.SetDisabledImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683893)));
        installButton.Font = new Font(StringResolver.Get(-1673683858), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
        installButton.ForeColor = Color.FromArgb(19, 112, 190);
        installButton.SetHoverImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683869)));
        installButton.Location = new Point(372, 306);
        installButton.Name = StringResolver.Get(-1673683960);
        installButton.SetNormalImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683944)));
        installButton.SetPressedImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683908)));
        installButton.Size = new Size(97, 32);
        installButton.TabIndex = 1;
        installButton.Tag = string.Empty;
        installButton.SetBorderColor(Color.Empty);
        installButton.SetBorderWidth(0);
        installButton.Click += OnInstallClick;
        cancelButton.BackColor = Color.Transparent;
        cancelButton.BackgroundImage = (Image)componentResourceManager.GetObject(StringResolver.Get(-1673683775));
        cancelButton.BackgroundImageLayout = ImageLayout.Stretch;
        cancelButton.SetCaption(StringResolver.Get(-1673683743));
        cancelButton.SetDisabledImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683722)));
        cancelButton.ForeColor = Color.FromArgb(19, 112, 190);
        cancelButton.SetHoverImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683815)));
        cancelButton.Location = new Point(372, 306);
        cancelButton.Name = StringResolver.Get(-1673683778);
        cancelButton.SetNormalImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683634)));
        cancelButton.SetPressedImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683630)));
        cancelButton.Size = new Size(97, 32);
        cancelButton.TabIndex = 1;
        cancelButton.SetBorderColor(Color.Empty);
        cancelButton.SetBorderWidth(0);
        cancelButton.Click += OnCancelClick;
        progressBar.SetFillStyle(progressFill);
        progressBar.SetBorderStyle(progressBorder);
        progressBar.ForeColor = SystemColors.ControlText;
        progressBar.Location = new Point(57, 200);
        progressBar.SetAnimationSpeed(25);
        progressBar.SetMaximum(100);
        progressBar.SetStep(1);
        progressBar.SetDisplayMaximum(100);
        progressBar.SetTextPadding(0);
        progressBar.Name = StringResolver.Get(-1673683593);
        progressBar.SetMinimum(0);
        progressBar.SetHighlightStyle(progressHighlight);
        progressBar.SetTextAlignment(ItemAlignment.Near);
        progressBar.SetShowText(false);
        progressBar.Size = new Size(411, 12);
        progressBar.TabIndex = 0;
        progressBar.SetValue(0);
        progressFill.SetColor(Color.FromArgb(218, 217, 203));
        progressFill.SetPalette(null);
        progressBorder.SetBorderColor(Color.Transparent);
        progressBorder.SetRounded(true);
        progressBorder.SetBorderKind(ProgressBarBorderStyle.BorderKind.Solid);
        progressHighlight.SetStartColor(Color.FromArgb(241, 217, 62));
        progressHighlight.SetColorSource(null);
        progressHighlight.SetEndColor(Color.FromArgb(241, 217, 62));
        progressHighlight.SetOwner(null);
        buttonStyle.SetStartAlpha(200);
        buttonStyle.SetEndAlpha(100);
        buttonStyle.SetAngle(90f);
        buttonStyle.SetColor(Color.White);
        buttonStyle.SetGlowSize(45);
        buttonStyle.SetKind(ValueKind.Solid);
        buttonStyle.SetNext(buttonStyle2);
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
        tickStyle.SetColor(Color.FromArgb(49, 129, 222));
        tickStyle.SetColorSource(null);
        tickStyle.SetOwner(null);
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
        gaugeStyle.SetStartAlpha(255);
        gaugeStyle.SetEndAlpha(0);
        gaugeStyle.SetColor(Color.FromArgb(147, 191, 104));
        gaugeStyle.SetKind(ValueKind.Gradient);
        gaugeStyle.SetNext(gaugeStyle2);
        gaugeStyle.SetHeight(6);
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
        busyPicture.Image = (Image)componentResourceManager.GetObject(StringResolver.Get(-1673683710));
        busyPicture.InitialImage = null;
        busyPicture.Location = new Point(75, -9);
        busyPicture.Name = StringResolver.Get(-1673683670);
        busyPicture.Size = new Size(380, 155);
        busyPicture.TabIndex = 5;
        busyPicture.TabStop = false;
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
        titleLabel.Font = new Font(StringResolver.Get(-1673683547), 12.0f, FontStyle.Bold, GraphicsUnit.Point, 134);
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
        finishButton.BackColor = Color.Transparent;
        finishButton.BackgroundImage = (Image)componentResourceManager.GetObject(StringResolver.Get(-1673683330));
        finishButton.BackgroundImageLayout = ImageLayout.Stretch;
        finishButton.SetCaption(StringResolver.Get(-1673683427));
        finishButton.SetDisabledImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683412)));
        finishButton.ForeColor = Color.FromArgb(19, 112, 190);
        finishButton.SetHoverImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683250)));
        finishButton.Location = new Point(372, 306);
        finishButton.Name = StringResolver.Get(-1673683246);
        finishButton.SetNormalImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683231)));
        finishButton.SetPressedImage((Image)componentResourceManager.GetObject(StringResolver.Get(-1673683324)));
        finishButton.Size = new Size(97, 32);
        finishButton.TabIndex = 5;
        finishButton.SetBorderColor(Color.Empty);
        finishButton.SetBorderWidth(0);
        finishButton.Click += OnFinishClick;
        infoLink.AutoSize = true;
        infoLink.BackColor = Color.Transparent;
        infoLink.LinkArea = new LinkArea(0, 0);
        infoLink.Location = new Point(55, 75);
        infoLink.Name = StringResolver.Get(-1673683288);
        infoLink.Size = new Size(389, 84);
        infoLink.TabIndex = 12;
        infoLink.Text = StringResolver.Get(-1673683121);
        infoLink.LinkClicked += OnLinkClicked;
        percentLabel.BackColor = Color.White;
        percentLabel.Location = new Point(438, 183);
        percentLabel.Name = StringResolver.Get(-1673683042);
        percentLabel.Size = new Size(30, 12);
        percentLabel.TabIndex = 13;
        percentLabel.TextAlign = ContentAlignment.TopRight;
        statusLabel.AutoSize = true;
        statusLabel.BackColor = Color.Transparent;
        statusLabel.Font = new Font(StringResolver.Get(-1673683858), 9.0f);
        statusLabel.ForeColor = Color.FromArgb(56, 56, 56);
        statusLabel.Location = new Point(64, 50);
        statusLabel.Name = StringResolver.Get(-1673683029);
        statusLabel.Size = new Size(149, 12);
        statusLabel.TabIndex = 2;
        statusLabel.Text = StringResolver.Get(-1673683010);
        AutoScaleDimensions = new SizeF(6.0f, 12.0f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(535, 360);
        Controls.Add(installButton);
        Controls.Add(finishButton);
        Controls.Add(cancelButton);
        Controls.Add(retryButton);
        Icon = (Icon)componentResourceManager.GetObject(StringResolver.Get(-1673682849));
        Location = new Point(0, 0);
        SetTitleImage(ImageCatalog.GetLogo());
        MaximizeBox = false;
        Name = StringResolver.Get(-1673682834);
        ShowIcon = false;
        SetMinimizable(false);
        Text = string.Empty;
        Load += OnFormLoad;
        Controls.SetChildIndex(ContentPanel, 0);
        Controls.SetChildIndex(retryButton, 0);
        Controls.SetChildIndex(cancelButton, 0);
        Controls.SetChildIndex(finishButton, 0);
        Controls.SetChildIndex(installButton, 0);
        ContentPanel.ResumeLayout(false);
        ContentPanel.PerformLayout();
        ((ISupportInitialize)busyPicture).EndInit();
        ((ISupportInitialize)completedPicture).EndInit();
        ((ISupportInitialize)backgroundPicture).EndInit();
        ((ISupportInitialize)errorPicture).EndInit();
        ResumeLayout(false);
    }

    private void ShowBusyLayout()
    {
        // At y 180 the status sits just above the progress bar at y 200, beside the percent label
        // at y 183.
        statusLabel.Location = new Point(57, 180);
        SetBusy(true);
    }

    private void ShowFailedLayout()
    {
        // Both threads are given the same resolved name string. Neither thread is waited on, so
        // the layout change continues immediately.
        ThreadRunner.Start(new ThreadStart(StartupTasks.OnFailed), StringResolver.Get(-1673672231));
        // This runs on its own thread, so the exception it throws does not reach this form's
        // handlers.
        ThreadRunner.Start(new ThreadStart(CheckErrorFile), StringResolver.Get(-1673672231));
        titleLabel.Text = StringResolver.Get(-1673682587);
        // Failed and Completed both move the status to 64,80, below the title at 55,46.
        statusLabel.Location = new Point(64, 80);
        SetBusy(false);
    }

    private void ShowCompletedLayout()
    {
        // Completed restores the title text that InitializeComponent set, after a Failed state may
        // have replaced it.
        titleLabel.Text = StringResolver.Get(-1673683381);
        statusLabel.Location = new Point(64, 80);
        SetBusy(false);
    }

    private static void CheckErrorFile()
    {
        // The file name is resolved and joined to the app directory. A missing file ends the
        // method quietly.
        string path = Path.Combine(AppPaths.GetAppDirectory(), StringResolver.Get(-1673687664));
        if (!File.Exists(path))
        {
            return;
        }
        string message = File.ReadAllText(path);
        // The whole file content becomes the exception message. An empty file still throws, just
        // with an empty message.
        throw new Exception(message);
    }

    private void OnMonitorPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            // Only one property name is acted on. Any other PropertyChanged notification is
            // ignored.
            if (e.PropertyName == StringResolver.Get(-1673672842))
            {
                UpdateManager monitor = sender as UpdateManager;
                // The phase is read from the sender. A handler attached to another object would
                // fail on the null cast, and the empty catch would swallow that.
                switch (monitor.GetPhase())
                {
                    case UpdatePhase.Checking:
                        // The side task runs on its own thread. ReportStatus then blocks until the
                        // status and every visibility Invoke have completed.
                        ThreadRunner.Start(new ThreadStart(StartupTasks.OnChecking), StringResolver.Get(-1673672231));
                        ReportStatus(StringResolver.Get(-1673682674), UiState.Running);
                        break;
                    case UpdatePhase.Downloading:
                        ThreadRunner.Start(new ThreadStart(StartupTasks.OnDownloading), StringResolver.Get(-1673672231));
                        ReportStatus(StringResolver.Get(-1673682671), UiState.Running);
                        // This sleep runs on whatever thread raised PropertyChanged. It holds each
                        // reported phase on screen for at least a second before the next
                        // notification is handled.
                        Thread.Sleep(1000);
                        break;
                    // Verifying and CleaningUp start no side task and add no pause, so the next
                    // notification can replace their text at once.
                    case UpdatePhase.Verifying:
                        ReportStatus(StringResolver.Get(-1673682492), UiState.Running);
                        break;
                    case UpdatePhase.Installing:
                        ThreadRunner.Start(new ThreadStart(StartupTasks.OnInstalling), StringResolver.Get(-1673672231));
                        ReportStatus(StringResolver.Get(-1673682453), UiState.Running);
                        Thread.Sleep(1000);
                        break;
                    case UpdatePhase.CleaningUp:
                        ReportStatus(StringResolver.Get(-1673682556), UiState.Running);
                        break;
                    case UpdatePhase.Finishing:
                        // Verification forces the bar to 100 so the bar reads full regardless of
                        // the last download progress value.
                        ReportProgress(100);
                        ReportStatus(StringResolver.Get(-1673682521), UiState.Running);
                        Thread.Sleep(1000);
                        break;
                    case UpdatePhase.Failed:
                        // The status text is empty here, but SetState hides statusLabel in Failed
                        // anyway. The message comes from the title and link instead.
                        ReportStatus(string.Empty, UiState.Failed);
                        break;
                    case UpdatePhase.Completed:
                        ThreadRunner.Start(new ThreadStart(StartupTasks.OnCompleted), StringResolver.Get(-1673672231));
                        // Completed is the only phase that reaches ShowCompletedContent.
                        ReportStatus(StringResolver.Get(-1673682510), UiState.Completed);
                        break;
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// This is public because the form's own Invoke calls use it for the three layout methods,
    /// which take no arguments.
    /// </summary>
    public delegate void UiStateAction();
    /// <summary>
    /// This signature matches both SetVisible and SetEnabled, so one delegate type serves the
    /// visibleAction and enabledAction fields.
    /// </summary>
    private delegate void ControlBoolAction(Control control, bool value);
    private delegate void StringAction(String value);
    private delegate void ControlStringAction(Control control, String value);
    /// <summary>
    /// This is used for both ReportProgress and the static progress handler, whose values are
    /// passed through unchanged to SetProgress.
    /// </summary>
    private delegate void IntAction(Int32 value);
}
