/*
 * A user control that works as one settings pane by hosting five child settings panes (document,
 * feed line, text line, barcode line, image line) on tabs. Loading and saving a Settings object is
 * passed to every child in a fixed order, and Completed combines the children's results. The
 * read-only and preview flags are kept in fields and copied to all five children by a matching
 * Update method each time a property is set. A Changed event from any child, and the control's own
 * Load, are relayed as this control's single Changed event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SydeVia.WindowsPrinter.Configurator
{
  /// <summary>
  /// Панель конфигурации 
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class  ConfigurationPaneCtrl: UserControl, ISettingsPane, IConfigurationPane
  {
    // Флаг "только чтение" 
    private bool readOnly;
    // Флаг "авто предпросмотра"
    private bool autoPreview;

    // Показать элементы управления режимами предпросмотра
    private bool visiblePreviewControls;
    // Показать элемент управления 
    private bool visibleAutoPreview;
    // Показать элемент управления
    private bool visiblePreview;

    /// <summary>
    /// The tab control fills this control. Each tab page holds exactly one of the child pane fields
    /// below.
    /// </summary>
    private System.Windows.Forms.TabControl tcPanes;
    private System.Windows.Forms.TabPage tpDocumentSettings;
    private DocumentSettingsPaneCtrl dspDocumentSettingsPane;
    private System.Windows.Forms.TabPage езFeedLineSettings;
    private FeedLineSettingsPaneCtrl flspFeedLineSettingsPane;
    private System.Windows.Forms.TabPage tpTextLineSettingsPane;
    private TextLineSettingsPaneCtrl tlspTextLineSettingsPane;
    private System.Windows.Forms.TabPage tpBarcodeLineSettings;
    private BarcodeLineSettingsPaneCtrl blspBarcodeLineSettingsPane;
    private System.Windows.Forms.TabPage tpImageLineSettingsPane;
    private ImageLineSettingsPaneCtrl ilspImageLineSettingsPane;
  
    // Контейнер компонентов        
    private System.ComponentModel.Container components = null;

    public ConfigurationPaneCtrl()
    {
      this.autoPreview = false;
      this.readOnly = false;

      this.visiblePreviewControls = true;
      this.visibleAutoPreview = true;
      this.visiblePreview = true;

      // InitializeComponent must run before the Update calls. Those calls use the five child pane
      // fields, which are null until InitializeComponent creates them.
      InitializeComponent();
      
      // Pushes the constructor defaults to every child and overrides whatever the designer code
      // assigned them. With these defaults the values match: preview visible, auto preview off,
      // editable.
      UpdateVisiblePreviewControls();
      UpdateVisibleAutoPreview();
      UpdateVisiblePreview();
      UpdateReadOnly();      
      UpdateAutoPreview();
    }

    /// <summary>
    /// Освободить использованные ресурсы.
    /// </summary>
    /// <param name="disposing">истина если управляемые ресурсы должны быть освобождены; иначе, ложно.</param>
    protected override void Dispose( bool disposing )
    {
      // Managed components are released only on an explicit Dispose, not during finalization.
      if( disposing )
      {
        if ( components != null )
        {
          components.Dispose();
        }
      }

      base.Dispose( disposing );
    }

    #region Визульные свойства конфигурации компонента
    /// <summary>
    /// Авто предпросмотр.
    /// </summary>
    [Localizable(false)]
    [Browsable(true)]
    public bool AutoPreview
    {
      set
      {
        // Every set copies the value to all children, even if it has not changed. The getter
        // returns the stored field and does not read the children's state.
        autoPreview = value; UpdateAutoPreview();
      }
    
      get
      {
        return autoPreview;
      }
    }
    /// <summary>
    /// Показать авто предпросмотр.
    /// </summary>
    [Localizable(false)]
    [Browsable(true)]
    public bool VisibleAutoPreview
    {
      set
      {
        // The value is stored first so that UpdateVisibleAutoPreview reads the new value.
        visibleAutoPreview = value;
        UpdateVisibleAutoPreview();
      }
    
      get
      {
        return visibleAutoPreview;
      }
    }

    /// <summary>
    /// Показать предпросмотр.
    /// </summary>
    [Localizable(false)]
    [Browsable(true)]
    public bool VisiblePreview
    {
      set
      {
        visiblePreview = value;
        UpdateVisiblePreview();
      }
    
      get
      {
        return visiblePreview;
      }
    }

    /// <summary>
    /// Показать элементы управления.
    /// </summary>
    [Localizable(false)]
    [Browsable(true)]
    public bool VisiblePreviewControls
    {
      set
      {
        visiblePreviewControls = value;
        UpdateVisiblePreviewControls();
      }
    
      get
      {
        return visiblePreviewControls;
      }
    }

    #endregion

    #region Процедуры, обеспечиввающие работу с настройками конфигурации.
    /// <summary>
    /// Запись настроек в конфигурацию.
    /// </summary>
    /// <param name="settings">Конфигурация, куда требуется записать настройки.</param>
    public void SaveSettingsTo( Settings settings)
    {
      // The null check runs before any child is touched, so a null argument leaves settings
      // unwritten.
      if ( settings == null )
        throw new ArgumentNullException("settings");
      
      // Children write in tab order. If one throws, the children after it are skipped, and
      // settings keeps only the earlier children's writes.
      dspDocumentSettingsPane.SaveSettingsTo(settings);
      flspFeedLineSettingsPane.SaveSettingsTo(settings);
      tlspTextLineSettingsPane.SaveSettingsTo(settings);
      blspBarcodeLineSettingsPane.SaveSettingsTo(settings);
      ilspImageLineSettingsPane.SaveSettingsTo(settings);
    }

    /// <summary>
    /// Чтение настроек из конфигурации.
    /// </summary>
    /// <param name="settings">Конфигурация,  откуда требуется прочитать настройки.</param>
    /// <exception cref="System.ArgumentNullException">входной параметр отсутствует.</exception>
    public void LoadSettingsFrom( Settings settings)
    {
      if ( settings == null )
        throw new ArgumentNullException("settings");
      
      // Same order as saving. A failure in one child leaves the later panes showing their previous
      // values.
      dspDocumentSettingsPane.LoadSettingsFrom(settings);
      flspFeedLineSettingsPane.LoadSettingsFrom(settings);
      tlspTextLineSettingsPane.LoadSettingsFrom(settings);
      blspBarcodeLineSettingsPane.LoadSettingsFrom(settings);
      ilspImageLineSettingsPane.LoadSettingsFrom(settings);
    }
    
    /// <summary>
    /// Способность объекта настроек учитывать все настройки.
    /// 
    /// Свойство показывает, что визуальный компонент настроек знает обо всех настройках и способен 
    /// произвести перенос настроек без ошибок контроля. Если свойство возвращает ложь, то это говорит 
    /// о том, что для использования компонента настроек необходимо перекрыть события и позволить пользователю  
    /// выбрать настройки.
    /// </summary>
    public bool Completed
    {
      // Returns true only when all five children report true. Because && short-circuits, the panes
      // after the first false one are not queried.
      get { return dspDocumentSettingsPane.Completed && flspFeedLineSettingsPane.Completed &&
                   tlspTextLineSettingsPane.Completed && blspBarcodeLineSettingsPane.Completed &&
                   ilspImageLineSettingsPane.Completed; }
    }

    /// <summary>
    /// "Только чтение" 
    /// </summary>
    [Localizable(false)]
    [Browsable(true)]
    public bool ReadOnly
    {
      set
      {
        // A single flag locks or unlocks editing in all five panes together.
        readOnly = value;
        UpdateReadOnly();
      }
      
      get
      {
        return readOnly;
      }
    }

    /// <summary>
    /// Изменены параметры настройки.
    /// </summary>
    public event EventHandler Changed;

    #endregion

    /// <summary>
    /// The tabs are added in the order document, feed line, text line, barcode line, image line,
    /// which is not the order the pages are created. Each child is anchored on all four sides at
    /// (8, 8) with size 664x472 inside a 680x486 page. That leaves 8 pixels at the left, right and
    /// top and 6 at the bottom, and these margins hold when the control is resized.
    /// </summary>
    private void InitializeComponent()
    {
      this.tcPanes = new System.Windows.Forms.TabControl();
      this.tpTextLineSettingsPane = new System.Windows.Forms.TabPage();
      this.tlspTextLineSettingsPane = new SydeVia.WindowsPrinter.Configurator.TextLineSettingsPaneCtrl();
      this.tpDocumentSettings = new System.Windows.Forms.TabPage();
      this.dspDocumentSettingsPane = new SydeVia.WindowsPrinter.Configurator.DocumentSettingsPaneCtrl();
      this.езFeedLineSettings = new System.Windows.Forms.TabPage();
      this.flspFeedLineSettingsPane = new SydeVia.WindowsPrinter.Configurator.FeedLineSettingsPaneCtrl();
      this.tpBarcodeLineSettings = new System.Windows.Forms.TabPage();
      this.blspBarcodeLineSettingsPane = new SydeVia.WindowsPrinter.Configurator.BarcodeLineSettingsPaneCtrl();
      this.tpImageLineSettingsPane = new System.Windows.Forms.TabPage();
      this.ilspImageLineSettingsPane = new SydeVia.WindowsPrinter.Configurator.ImageLineSettingsPaneCtrl();
      this.tcPanes.SuspendLayout();
      this.tpTextLineSettingsPane.SuspendLayout();
      this.tpDocumentSettings.SuspendLayout();
      this.езFeedLineSettings.SuspendLayout();
      this.tpBarcodeLineSettings.SuspendLayout();
      this.tpImageLineSettingsPane.SuspendLayout();
      this.SuspendLayout();
      // 
      // tcPanes
      // 
      this.tcPanes.Controls.Add(this.tpDocumentSettings);
      this.tcPanes.Controls.Add(this.езFeedLineSettings);
      this.tcPanes.Controls.Add(this.tpTextLineSettingsPane);
      this.tcPanes.Controls.Add(this.tpBarcodeLineSettings);
      this.tcPanes.Controls.Add(this.tpImageLineSettingsPane);
      this.tcPanes.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tcPanes.Location = new System.Drawing.Point(0, 0);
      this.tcPanes.Name = "tcPanes";
      this.tcPanes.SelectedIndex = 0;
      this.tcPanes.Size = new System.Drawing.Size(688, 512);
      this.tcPanes.TabIndex = 0;
      // 
      // tpTextLineSettingsPane
      // 
      this.tpTextLineSettingsPane.Controls.Add(this.tlspTextLineSettingsPane);
      this.tpTextLineSettingsPane.Location = new System.Drawing.Point(4, 22);
      this.tpTextLineSettingsPane.Name = "tpTextLineSettingsPane";
      this.tpTextLineSettingsPane.Size = new System.Drawing.Size(680, 486);
      this.tpTextLineSettingsPane.TabIndex = 2;
      this.tpTextLineSettingsPane.Text = "Текстовая строка";
      // 
      // tlspTextLineSettingsPane
      // 
      this.tlspTextLineSettingsPane.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tlspTextLineSettingsPane.AutoPreview = false;
      this.tlspTextLineSettingsPane.Location = new System.Drawing.Point(8, 8);
      this.tlspTextLineSettingsPane.Name = "tlspTextLineSettingsPane";
      this.tlspTextLineSettingsPane.PreviewEnabled = false;
      this.tlspTextLineSettingsPane.ReadOnly = false;
      this.tlspTextLineSettingsPane.Size = new System.Drawing.Size(664, 472);
      this.tlspTextLineSettingsPane.TabIndex = 0;
      this.tlspTextLineSettingsPane.VisibleAutoPreview = true;
      this.tlspTextLineSettingsPane.VisiblePreview = true;
      this.tlspTextLineSettingsPane.VisiblePreviewControls = true;
      this.tlspTextLineSettingsPane.Changed += new System.EventHandler(this.textLineSettingsPaneCtrl1_Changed);
      // 
      // tpDocumentSettings
      // 
      this.tpDocumentSettings.Controls.Add(this.dspDocumentSettingsPane);
      this.tpDocumentSettings.Location = new System.Drawing.Point(4, 22);
      this.tpDocumentSettings.Name = "tpDocumentSettings";
      this.tpDocumentSettings.Size = new System.Drawing.Size(680, 486);
      this.tpDocumentSettings.TabIndex = 0;
      this.tpDocumentSettings.Text = "Документ";
      // 
      // dspDocumentSettingsPane
      // 
      this.dspDocumentSettingsPane.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.dspDocumentSettingsPane.AutoPreview = false;
      this.dspDocumentSettingsPane.Location = new System.Drawing.Point(8, 8);
      this.dspDocumentSettingsPane.Name = "dspDocumentSettingsPane";
      this.dspDocumentSettingsPane.PreviewEnabled = false;
      this.dspDocumentSettingsPane.ReadOnly = false;
      this.dspDocumentSettingsPane.Size = new System.Drawing.Size(664, 472);
      this.dspDocumentSettingsPane.TabIndex = 0;
      this.dspDocumentSettingsPane.VisibleAutoPreview = true;
      this.dspDocumentSettingsPane.VisiblePreview = true;
      this.dspDocumentSettingsPane.VisiblePreviewControls = true;
      this.dspDocumentSettingsPane.Changed += new System.EventHandler(this.dspDocumentSettingsPane_Changed);
      // 
      // езFeedLineSettings
      // 
      this.езFeedLineSettings.Controls.Add(this.flspFeedLineSettingsPane);
      this.езFeedLineSettings.Location = new System.Drawing.Point(4, 22);
      this.езFeedLineSettings.Name = "езFeedLineSettings";
      this.езFeedLineSettings.Size = new System.Drawing.Size(680, 486);
      this.езFeedLineSettings.TabIndex = 1;
      this.езFeedLineSettings.Text = "Пустая строка";
      // 
      // flspFeedLineSettingsPane
      // 
      this.flspFeedLineSettingsPane.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.flspFeedLineSettingsPane.AutoPreview = false;
      this.flspFeedLineSettingsPane.Location = new System.Drawing.Point(8, 8);
      this.flspFeedLineSettingsPane.Name = "flspFeedLineSettingsPane";
      this.flspFeedLineSettingsPane.PreviewEnabled = false;
      this.flspFeedLineSettingsPane.ReadOnly = false;
      this.flspFeedLineSettingsPane.Size = new System.Drawing.Size(664, 472);
      this.flspFeedLineSettingsPane.TabIndex = 0;
      this.flspFeedLineSettingsPane.VisibleAutoPreview = true;
      this.flspFeedLineSettingsPane.VisiblePreview = true;
      this.flspFeedLineSettingsPane.VisiblePreviewControls = true;
      this.flspFeedLineSettingsPane.Changed += new System.EventHandler(this.flspFeedLineSettingsPane_Changed);
      // 
      // tpBarcodeLineSettings
      // 
      this.tpBarcodeLineSettings.Controls.Add(this.blspBarcodeLineSettingsPane);
      this.tpBarcodeLineSettings.Location = new System.Drawing.Point(4, 22);
      this.tpBarcodeLineSettings.Name = "tpBarcodeLineSettings";
      this.tpBarcodeLineSettings.Size = new System.Drawing.Size(680, 486);
      this.tpBarcodeLineSettings.TabIndex = 3;
      this.tpBarcodeLineSettings.Text = "Штрих-код строка";
      // 
      // blspBarcodeLineSettingsPane
      // 
      this.blspBarcodeLineSettingsPane.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.blspBarcodeLineSettingsPane.AutoPreview = false;
      this.blspBarcodeLineSettingsPane.Location = new System.Drawing.Point(8, 8);
      this.blspBarcodeLineSettingsPane.Name = "blspBarcodeLineSettingsPane";
      this.blspBarcodeLineSettingsPane.PreviewEnabled = false;
      this.blspBarcodeLineSettingsPane.ReadOnly = false;
      this.blspBarcodeLineSettingsPane.Size = new System.Drawing.Size(664, 472);
      this.blspBarcodeLineSettingsPane.TabIndex = 0;
      this.blspBarcodeLineSettingsPane.VisibleAutoPreview = true;
      this.blspBarcodeLineSettingsPane.VisiblePreview = true;
      this.blspBarcodeLineSettingsPane.VisiblePreviewControls = true;
      this.blspBarcodeLineSettingsPane.Changed += new System.EventHandler(this.barcodeLineSettingsPaneCtrl1_Changed);
      // 
      // tpImageLineSettingsPane
      // 
      this.tpImageLineSettingsPane.Controls.Add(this.ilspImageLineSettingsPane);
      this.tpImageLineSettingsPane.Location = new System.Drawing.Point(4, 22);
      this.tpImageLineSettingsPane.Name = "tpImageLineSettingsPane";
      this.tpImageLineSettingsPane.Size = new System.Drawing.Size(680, 486);
      this.tpImageLineSettingsPane.TabIndex = 4;
      this.tpImageLineSettingsPane.Text = "Графическая строка";
      // 
      // ilspImageLineSettingsPane
      // 
      this.ilspImageLineSettingsPane.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ilspImageLineSettingsPane.AutoPreview = false;
      this.ilspImageLineSettingsPane.Location = new System.Drawing.Point(8, 8);
      this.ilspImageLineSettingsPane.Name = "ilspImageLineSettingsPane";
      this.ilspImageLineSettingsPane.PreviewEnabled = false;
      this.ilspImageLineSettingsPane.ReadOnly = false;
      this.ilspImageLineSettingsPane.Size = new System.Drawing.Size(664, 472);
      this.ilspImageLineSettingsPane.TabIndex = 0;
      this.ilspImageLineSettingsPane.VisibleAutoPreview = true;
      this.ilspImageLineSettingsPane.VisiblePreview = true;
      this.ilspImageLineSettingsPane.VisiblePreviewControls = true;
      this.ilspImageLineSettingsPane.Changed += new System.EventHandler(this.ilspImageLineSettingsPane_Changed);
      // 
      // ConfigurationPaneCtrl
      // 
      this.Controls.Add(this.tcPanes);
      this.Name = "ConfigurationPaneCtrl";
      this.Size = new System.Drawing.Size(688, 512);
      this.Load += new System.EventHandler(this.ConfigurationPaneCtrl_Load);
      this.tcPanes.ResumeLayout(false);
      this.tpTextLineSettingsPane.ResumeLayout(false);
      this.tpDocumentSettings.ResumeLayout(false);
      this.езFeedLineSettings.ResumeLayout(false);
      this.tpBarcodeLineSettings.ResumeLayout(false);
      this.tpImageLineSettingsPane.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Обновить видимость элементов управления.
    /// </summary>
    private void UpdateVisiblePreviewControls()
    {
      // Each Update method copies one stored field to the same property on all five children.
      // Adding a pane means adding a line to each of these methods, as well as to the load, save
      // and Completed code.
      dspDocumentSettingsPane.VisiblePreviewControls = visiblePreviewControls;
      flspFeedLineSettingsPane.VisiblePreviewControls = visiblePreviewControls;
      tlspTextLineSettingsPane.VisiblePreviewControls = visiblePreviewControls;
      blspBarcodeLineSettingsPane.VisiblePreviewControls = visiblePreviewControls;
      ilspImageLineSettingsPane.VisiblePreviewControls = visiblePreviewControls;
    }

    /// <summary>
    /// Обновить видимость авто предпросмотра.
    /// </summary>
    private void UpdateVisibleAutoPreview()
    {
      dspDocumentSettingsPane.VisibleAutoPreview = visibleAutoPreview;
      flspFeedLineSettingsPane.VisibleAutoPreview = visibleAutoPreview;
      tlspTextLineSettingsPane.VisibleAutoPreview = visibleAutoPreview;
      blspBarcodeLineSettingsPane.VisibleAutoPreview = visibleAutoPreview;
      ilspImageLineSettingsPane.VisibleAutoPreview = visibleAutoPreview;
    }

    /// <summary>
    /// Обновить видимость предпросмотра.
    /// </summary>
    private void UpdateVisiblePreview()
    {
      // Unlike VisiblePreviewControls, this flag is passed on without changing any other child
      // setting.
      dspDocumentSettingsPane.VisiblePreview = this.visiblePreview;
      flspFeedLineSettingsPane.VisiblePreview = this.visiblePreview;
      tlspTextLineSettingsPane.VisiblePreview = this.visiblePreview;
      blspBarcodeLineSettingsPane.VisiblePreview = this.visiblePreview;
      ilspImageLineSettingsPane.VisiblePreview = this.visiblePreview;
    }

    /// <summary>
    /// Обновить авто предпросмотр.
    /// </summary>
    private void UpdateAutoPreview()
    {
      // The designer sets PreviewEnabled to false on each child, and no code here changes it. Only
      // AutoPreview is forwarded.
      dspDocumentSettingsPane.AutoPreview = autoPreview;
      flspFeedLineSettingsPane.AutoPreview = autoPreview;
      tlspTextLineSettingsPane.AutoPreview = autoPreview;
      blspBarcodeLineSettingsPane.AutoPreview = autoPreview;
      ilspImageLineSettingsPane.AutoPreview = autoPreview;
    }

    /// <summary>
    /// Обновить свойство "Только чтение".
    /// </summary>
    private void UpdateReadOnly()
    {
      // Called from the constructor and from the ReadOnly setter.
      dspDocumentSettingsPane.ReadOnly = readOnly;
      flspFeedLineSettingsPane.ReadOnly = readOnly;
      tlspTextLineSettingsPane.ReadOnly = readOnly;
      blspBarcodeLineSettingsPane.ReadOnly = readOnly;
      ilspImageLineSettingsPane.ReadOnly = readOnly;
    }

    /// <summary>
    /// Изменены параметры настройки.
    /// </summary>
    private void DoFireChanged()
    {
      // Raised with a null sender and empty arguments, so a handler cannot tell which child pane
      // caused the change. With no subscribers nothing happens.
      if ( Changed != null )
        Changed(null, EventArgs.Empty);
    }

    /// <summary>
    /// Fires Changed once when the control first loads, before any user edit, so handlers also run
    /// on the initial state.
    /// </summary>
    private void ConfigurationPaneCtrl_Load(object sender, System.EventArgs e)
    {
      DoFireChanged();
    }

    /// <summary>
    /// Each child handler discards its sender and arguments and just relays the change through
    /// DoFireChanged.
    /// </summary>
    private void dspDocumentSettingsPane_Changed(object sender, EventArgs e)
    {
      DoFireChanged();
    }

    private void flspFeedLineSettingsPane_Changed(object sender, EventArgs e)
    {
      DoFireChanged();
    }

    private void textLineSettingsPaneCtrl1_Changed(object sender, EventArgs e)
    {
      DoFireChanged();
    }

    private void barcodeLineSettingsPaneCtrl1_Changed(object sender, EventArgs e)
    {
      DoFireChanged();
    }

    private void ilspImageLineSettingsPane_Changed(object sender, EventArgs e)
    {
      DoFireChanged();
    }


  }
}
