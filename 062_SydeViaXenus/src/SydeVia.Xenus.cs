/*
 * A Windows Forms configurator window shows a tree of option pages on the left and the selected
 * page's control on the right. Main allows only one running instance through a named mutex. The
 * constructor adds the fixed root page and the service page; the Load event then reads plugin
 * descriptor files, creates an IPlugin from each named assembly, groups the plugins by Group and
 * then ConfigurationPath, and adds tree nodes for them. Selecting a node builds a control from the
 * OptionPage stored in that node's Tag. Static helpers read, replace and remove nodes of the
 * service's XML config file by XPath, loading and saving the whole file on each call.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.ServiceProcess;
using System.Xml;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using System.IO;
using SydeVia.Xenus.PluginInterface;

namespace SydeVia.Xenus
{
	public class MainForm : System.Windows.Forms.Form
	{
		private const string QuavovelServiceName = "QuavovelService.exe";
		/// <summary>
		/// Relative directory, resolved against the process's current directory; it is scanned for
		/// descriptor files that match PluginNamePattern.
		/// </summary>
		private const string PluginsPath = "XenusPlugins";
		private const string PluginNamePattern = "*.xp";
		private const string XenusPluginNodeTag = "XenusPlugin";
		private const string XenusPluginAssemblyAttributeName = "AssemblyName";

		/// <summary>
		/// Relative path of the XML file that LoadConfigurationNode, SaveConfigurationNode and
		/// RemoveConfigurationNode each load on every call.
		/// </summary>
		private const string QuavovelServiceConfigFilename = "QuavovelService.exe.config";

		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.TreeView optionsTree;
		private System.Windows.Forms.Panel pagePanel;

		/// <summary>
		/// Maps each OptionPage to its tree node. Keys compare by reference, because OptionPage
		/// does not override equality.
		/// </summary>
		private System.Collections.Hashtable pagesNode = new Hashtable();
		/// <summary>
		/// Filled by LoadPlugin for each descriptor and read once by PublishPlugins.
		/// </summary>
		private PluginsList pluginList = new PluginsList();

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set by the first AddOptionPage call with a null parent. It is the parent of the service
		/// page and of every plugin page.
		/// </summary>
		private System.Windows.Forms.TreeNode rootPageNode;
		private System.Windows.Forms.ImageList pagesImageList;
		private BorderLineControl borderLineControl1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private VerticalLineControl verticalLineControl1;

		public MainForm()
		{
			// Must run first, because AddOptionPage uses optionsTree. The first call below also
			// sets rootPageNode, which the second call needs.
			InitializeComponent();

			AddOptionPage(null, 0, "Quavovel", new OptionPage( typeof(ServiceControl) ));
			AddOptionPage(rootPageNode, 1, "Сервис", new OptionPage( typeof(ServiceControl) ));
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// A null rootNode adds a top-level node, makes it the new rootPageNode and selects it.
		/// Otherwise the node is added under rootNode and the parent is expanded. The same image is
		/// used for the selected and unselected states.
		/// </summary>
		private TreeNode AddOptionPage(TreeNode rootNode, int imageIndex, string text, OptionPage page )
		{
			TreeNode node = new TreeNode();
			node.ImageIndex = imageIndex;
			node.Text = text;
			node.SelectedImageIndex = imageIndex;
			node.Tag = page;

			if ( rootNode == null )
			{
				rootPageNode = node;
				optionsTree.Nodes.Add(node);
				optionsTree.SelectedNode = node;
			}
			else 
			{
				rootNode.Nodes.Add( node );
				rootNode.Expand();
			}
			pagesNode[ node.Tag ] = node;
			return node;
		}

		/// <summary>
		/// Leaves the panel holding exactly one page control, docked to fill it. A null argument
		/// keeps the current page.
		/// </summary>
		private void SetCurrentControl( Control newControl )
		{
			if ( newControl != null ) 
			{
				newControl.Visible = false;
				pagePanel.Controls.Clear();
				pagePanel.Controls.Add( newControl );
				newControl.Dock = System.Windows.Forms.DockStyle.Fill;
				newControl.Visible = true;
			}
		}

		/// <summary>
		/// Returns the single page control, or null before any page has been shown.
		/// </summary>
		private Control GetCurrentControl()
		{
			if ( pagePanel.Controls.Count > 0 ) 
			{
				return pagePanel.Controls[0];
			}

			return null;
		}

		/// <summary>
		/// The wait cursor is restored in finally, even if constructing the page throws. Every node
		/// added through AddOptionPage carries an OptionPage in its Tag. CreatePageControl always
		/// constructs a new instance, so any non-null result replaces the shown page.
		/// </summary>
		private void PageChange()
		{
			this.Cursor = Cursors.WaitCursor;
			try 
			{
				Control ctrl = GetCurrentControl();
				OptionPage page = optionsTree.SelectedNode.Tag as OptionPage;
				Control newCtrl = page.CreatePageControl(ctrl);
				if ( ( newCtrl != null ) && ( newCtrl != ctrl ) ) 
				{
					SetCurrentControl( newCtrl );
				}
			}
			finally 
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Each call returns a new controller bound to the service name; the caller owns it.
		/// </summary>
		public static ServiceController GetService()
		{
			return new ServiceController( QuavovelServiceName );
		}

		/// <summary>
		/// Expects a root element XenusPlugin with an AssemblyName attribute. External resources
		/// are not resolved because XmlResolver is null. Only XmlException is caught here. An
		/// ArgumentException from LoadPluginAssembly reaches LoadPlugins, which then skips the
		/// remaining files and PublishPlugins.
		/// </summary>
		private void LoadPlugin( string filename )
		{
			try 
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load( filename );
				
				// A bare name selected from the document matches only the root element.
				XmlNode node = doc.SelectSingleNode( XenusPluginNodeTag );
				if ( node == null ) 
				{
					MessageBox.Show( this, "Невозможно загрузить файл плагина '" + filename + "': неправильный тег документа", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error );
					return;
				}

				XmlAttribute attr = node.Attributes[ XenusPluginAssemblyAttributeName ];
				if ( attr == null ) 
				{
					MessageBox.Show( this, "Невозможно загрузить файл плагина '" + filename + "': не найден атрибут сборки плагина", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error );
					return;
				}

				AddPlugin( LoadPluginAssembly( attr.Value ) );
			}
			catch ( XmlException e ) 
			{
				MessageBox.Show( this, "Невозможно загрузить файл плагина '" + filename + "':" + Environment.NewLine + e.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		private void AddPlugin( IPlugin plugin )
		{
			pluginList.Add( plugin );
		}

		/// <summary>
		/// Example: if group A holds one ConfigurationPath, it gets a single node A whose
		/// SettingsPageControl receives all of that subgroup's plugins. If group B holds paths p1
		/// and p2, node B shows a VoidInformationControl built with one null argument. B then gets
		/// one child per path, named after that subgroup's first plugin Name.
		/// </summary>
		private void PublishPlugins()
		{
			for (int i=0;i<pluginList.Count;i++)
			{
				PluginsGroup pluginGroup = pluginList[ i ];
				if ( pluginGroup.Count > 0 ) 
				{
					if ( pluginGroup.Count == 1 ) 
					{
						IPlugin[] plugins = pluginGroup[ 0 ].Array;
						AddOptionPage( rootPageNode, 0, plugins[ 0 ].Group, new OptionPage( typeof(SettingsPageControl), new object[] { plugins } ));
					}
					else 
					{
						string groupName = pluginGroup[ 0 ].Array[ 0 ].Group;
						TreeNode rootNode = AddOptionPage( rootPageNode, 0, groupName, new OptionPage( typeof(VoidInformationControl), new object[1] ) );
						for (int j=0;j<pluginGroup.Count;j++)
						{
							PluginsSubGroup subGroup = pluginGroup[ j ];
							IPlugin[] plugins = subGroup.Array;
							AddOptionPage( rootNode, 0, plugins[ 0 ].Name, new OptionPage( typeof(SettingsPageControl), new object[] { plugins } ));	
						}
					}
				}
			}
		}

		/// <summary>
		/// A missing directory just means no plugins, and PublishPlugins still runs. Tree order
		/// follows the order GetFiles returns, because the grouping lists keep insertion order.
		/// </summary>
		private void LoadPlugins()
		{
			try 
			{
				if ( Directory.Exists( PluginsPath ) ) 
				{
					string[] files = Directory.GetFiles( PluginsPath, PluginNamePattern );
					foreach ( string filename in files ) 
					{
						LoadPlugin( filename );
					}		
				}

				PublishPlugins();
			}
			catch ( Exception e )
			{
				MessageBox.Show( this, "Невозможно загрузить плагины:" + Environment.NewLine + e.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}		
		}

		
		/// <summary>
		/// Returns a deep clone detached from the loaded document, or null if nothing matches. Any
		/// failure, such as a missing file, bad XML or a bad expression, is rethrown as an
		/// ArgumentException that carries only the message.
		/// </summary>
		public static XmlNode LoadConfigurationNode( string xpath )
		{
			try 
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load( QuavovelServiceConfigFilename );
				XmlNode node = doc.SelectSingleNode( xpath );
				if ( node == null ) 
				{
					return null;
				}

				return node.CloneNode( true );
			}
			catch ( Exception e ) 
			{
				throw new ArgumentException( "Ошибка чтения конфигурационного файла:" + Environment.NewLine + e.Message );
			}
		}

		/// <summary>
		/// Replaces the matched node with an imported copy of newNode. If nothing matches, each
		/// word run of the xpath becomes an element path built from the document down. For example,
		/// "configuration/appSettings" finds or creates configuration, then appSettings, and that
		/// last element is replaced. Exceptions are not wrapped here.
		/// </summary>
		public static void SaveConfigurationNode( string xpath, XmlNode newNode )
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load( QuavovelServiceConfigFilename );
			XmlNode node = doc.SelectSingleNode( xpath );
			XmlNode node2 = doc.ImportNode( newNode, true );
			if ( node == null )
			{
				Regex rx = new Regex("(\\w+)");
				XmlNode rootNode = doc;
				MatchCollection matches = rx.Matches( xpath );
				foreach ( Match match in matches ) 
				{
					string nodeName = match.Groups[1].Value;
					XmlNode childNode = rootNode.SelectSingleNode( nodeName );
					if ( childNode == null ) 
					{
						childNode = doc.CreateElement( nodeName );
						rootNode.AppendChild( childNode );
					}

					rootNode = childNode;
				}

				node = rootNode;
			}

			node.ParentNode.ReplaceChild( node2, node );	
			doc.Save( QuavovelServiceConfigFilename );
		}

		/// <summary>
		/// The xpath must match a node; the file is saved right after the removal.
		/// </summary>
		public static void RemoveConfigurationNode( string xpath )
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load( QuavovelServiceConfigFilename );
			XmlNode node = doc.SelectSingleNode( xpath );
			node.ParentNode.RemoveChild( node );	
			doc.Save( QuavovelServiceConfigFilename );
		}

		/// <summary>
		/// Loads by assembly name through normal resolution, not by file path. It returns a new
		/// instance of the first type that is assignable to IPlugin, in GetTypes order. If no such
		/// type exists, the final throw is reached.
		/// </summary>
		private IPlugin LoadPluginAssembly( string assemblyName )
		{
			Type TInterface = typeof(IPlugin);

			if ( assemblyName == String.Empty ) 
			{
				throw new ArgumentException( "Не указано имя загружаемой сборки." );
			}

			try 
			{
				Assembly ass = Assembly.Load( assemblyName );
				foreach ( Type type in ass.GetTypes() )
				{
					if (TInterface.IsAssignableFrom(type)) 
					{
						try 
						{
							return (IPlugin) Activator.CreateInstance( type );
						}
						catch ( SystemException e )
						{
							// Covers a matching type that cannot be constructed, such as one with
							// no public parameterless constructor.
							throw new ArgumentException( "Ошибка загрузки плагина из сборки " + assemblyName + ".", e );
						}
					}
				}
			}
			catch ( FileNotFoundException e )
			{
				throw new ArgumentException( "Не найден файл сборки " + assemblyName + ".", e );
			}
			catch ( ReflectionTypeLoadException e )
			{
				throw new ArgumentException( "Ошибка загрузки сборки " + assemblyName + ".", e );
			}

			throw new ArgumentException( "Ошибка загрузки плагина из сборки " + assemblyName + "." );
		}

		#region Windows forms

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.button1 = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.borderLineControl1 = new SydeVia.Xenus.BorderLineControl();
			this.closeButton = new System.Windows.Forms.Button();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.panel2 = new System.Windows.Forms.Panel();
			this.verticalLineControl1 = new SydeVia.Xenus.VerticalLineControl();
			this.optionsTree = new System.Windows.Forms.TreeView();
			this.pagesImageList = new System.Windows.Forms.ImageList(this.components);
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.pagePanel = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(0, 0);
			this.button1.Name = "button1";
			this.button1.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.pictureBox2);
			this.panel1.Controls.Add(this.borderLineControl1);
			this.panel1.Controls.Add(this.closeButton);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 358);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(648, 40);
			this.panel1.TabIndex = 0;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(16, 7);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(82, 27);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 3;
			this.pictureBox2.TabStop = false;
			// 
			// borderLineControl1
			// 
			this.borderLineControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.borderLineControl1.Location = new System.Drawing.Point(0, 0);
			this.borderLineControl1.Name = "borderLineControl1";
			this.borderLineControl1.Size = new System.Drawing.Size(648, 2);
			this.borderLineControl1.TabIndex = 1;
			// 
			// closeButton
			// 
			this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top)));
			this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.closeButton.Location = new System.Drawing.Point(568, 8);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(72, 23);
			this.closeButton.TabIndex = 0;
			this.closeButton.Text = "Закрыть";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// treeView1
			// 
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.TabIndex = 0;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.verticalLineControl1);
			this.panel2.Controls.Add(this.optionsTree);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(200, 358);
			this.panel2.TabIndex = 1;
			// 
			// verticalLineControl1
			// 
			this.verticalLineControl1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.verticalLineControl1.Dock = System.Windows.Forms.DockStyle.Right;
			this.verticalLineControl1.Location = new System.Drawing.Point(199, 0);
			this.verticalLineControl1.Name = "verticalLineControl1";
			this.verticalLineControl1.Size = new System.Drawing.Size(1, 358);
			this.verticalLineControl1.TabIndex = 1;
			// 
			// optionsTree
			// 
			this.optionsTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.optionsTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.optionsTree.ImageList = this.pagesImageList;
			this.optionsTree.Location = new System.Drawing.Point(0, 0);
			this.optionsTree.Name = "optionsTree";
			this.optionsTree.Size = new System.Drawing.Size(200, 358);
			this.optionsTree.TabIndex = 0;
			this.optionsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.optionsTree_AfterSelect);
			// 
			// pagesImageList
			// 
			this.pagesImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.pagesImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.pagesImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("pagesImageList.ImageStream")));
			this.pagesImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(200, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(8, 358);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// pagePanel
			// 
			this.pagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pagePanel.Location = new System.Drawing.Point(208, 0);
			this.pagePanel.Name = "pagePanel";
			this.pagePanel.Size = new System.Drawing.Size(440, 358);
			this.pagePanel.TabIndex = 2;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(648, 398);
			this.Controls.Add(this.pagePanel);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(648, 432);
			this.Name = "MainForm";
			this.Text = "Xenus: Конфигуратор Quavovel";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		[STAThread]
		static void Main() 
		{
			// The first instance takes ownership with a zero timeout. A later instance cannot
			// acquire the mutex while the first holds it, so it shows a warning instead of opening
			// the window.
			Mutex mtx = new Mutex(false, "XenusMutEx");

			bool bPresent = mtx.WaitOne(0, false);

			if ( bPresent )
			{
				Application.EnableVisualStyles();
				Application.DoEvents();
				Application.Run(new MainForm());
			}
			else
			{
				MessageBox.Show( "An other instance of this application " + Application.ProductName + " is ranning!", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				Application.Exit();
				return;
			}						
		}

		private void optionsTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			PageChange();
		}

		/// <summary>
		/// Sets a Cancel result before closing the form.
		/// </summary>
		private void closeButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Runs after the constructor, so rootPageNode already exists as the parent for plugin
		/// pages.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			LoadPlugins();
		}

		#region Plugins

		/// <summary>
		/// Plugins that share both Group and ConfigurationPath. Array copies the list into a new
		/// typed array on each read.
		/// </summary>
		public class PluginsSubGroup
		{
			public ArrayList list = new ArrayList();

			public void Add( IPlugin plugin ) 
			{
				list.Add( plugin );
			}

			public IPlugin[] Array
			{
				get 
				{
					return (IPlugin[])list.ToArray( typeof(IPlugin) );
				}
			}

		}

		/// <summary>
		/// Subgroups keyed by ConfigurationPath. The lookup finds them, and the list keeps
		/// first-seen order. Hashtable throws on a null ConfigurationPath.
		/// </summary>
		public class PluginsGroup
		{
			public ArrayList list = new ArrayList();
			public Hashtable lookup = new Hashtable();

			public void Add( IPlugin plugin ) 
			{
				if ( lookup.ContainsKey( plugin.ConfigurationPath ) ) 
				{
					PluginsSubGroup group = (PluginsSubGroup)lookup[ plugin.ConfigurationPath ];
					group.Add( plugin );
				}
				else 
				{
					PluginsSubGroup group = new PluginsSubGroup();
					group.Add( plugin );
					list.Add( group );
					lookup.Add( plugin.ConfigurationPath, group );
				}
			}

			public PluginsSubGroup this[ int index ]
			{
				get 
				{
					return (PluginsSubGroup)list[ index ];
				}
			}

			public int Count 
			{
				get 
				{
					return list.Count;
				}
			}
		}

		/// <summary>
		/// Groups keyed by plugin Group, with the same lookup-plus-order scheme that PluginsGroup
		/// uses.
		/// </summary>
		public class PluginsList
		{
			public ArrayList list = new ArrayList();
			public Hashtable lookup = new Hashtable();

			public void Add( IPlugin plugin ) 
			{
				if ( lookup.ContainsKey( plugin.Group ) ) 
				{
					PluginsGroup group = (PluginsGroup)lookup[ plugin.Group ];
					group.Add( plugin );
				}
				else 
				{
					PluginsGroup group = new PluginsGroup();
					group.Add( plugin );
					list.Add( group );
					lookup.Add( plugin.Group, group );
				}
			}

			public PluginsGroup this[ int index ]
			{
				get 
				{
					return (PluginsGroup)list[ index ];
				}
			}

			public int Count 
			{
				get 
				{
					return list.Count;
				}
			}
		}

		#endregion

		/// <summary>
		/// Stores a control type and its constructor arguments. CreatePageControl uses Activator to
		/// pick a constructor that matches the arguments, and null arguments select the
		/// parameterless constructor.
		/// </summary>
		public class OptionPage
		{
			private Type optionPageType;
			private object[] parameters;

			public OptionPage( Type optionPageType, object[] parameters )
			{
				this.optionPageType = optionPageType;
				this.parameters = parameters;
			}

			public OptionPage( Type optionPageType ) : this( optionPageType, null  )
			{
			}

			public Control CreatePageControl( Control previousControl )
			{
				return (Control)Activator.CreateInstance( optionPageType, parameters );
			}
		}
	
	}
}
