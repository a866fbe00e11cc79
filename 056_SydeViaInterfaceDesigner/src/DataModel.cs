/*
 * Loads an interface XML file, reads from it the names of a providers file and a menu file, and
 * builds three editable models: resources inside the interface document, providers in the
 * providers document, and a menu tree over the menu document. Every model object keeps its
 * XmlElement and writes changes back into the live DOM, so the documents themselves hold the
 * edits. Items raise change events that their collection or parent wraps and re-raises, up to
 * DataModel.OnResourceChanged, which sets the modified flag and raises OnDataChanged. Load must
 * succeed before Save; Save writes the menu file, then the providers file, then the interface
 * file.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Text.RegularExpressions;


namespace SydeVia.InterfaceDesigner
{
	/// <summary>
	/// One instance owns three XmlDocuments and the object models built over them; the collections
	/// and the menu tree edit those documents in place, so the documents are what Save writes to
	/// disk.
	/// </summary>
	public class DataModel
	{
		/// <summary>
		/// Set by OnResourceChanged for any change reported by the three models, and cleared at the
		/// end of a successful Load or Save; Save uses it to skip writing an unchanged model back
		/// to the file it came from.
		/// </summary>
		private bool isModified;
		/// <summary>
		/// Becomes true only after every loading step returns. LoadProviders and LoadMenues catch
		/// their own errors and show them in a message box, so a model whose providers or menu file
		/// failed still counts as loaded, with the matching collection left null.
		/// </summary>
		private bool isLoaded;
		/// <summary>
		/// Raw value of the menu Variable's initialValue attribute. A relative value is resolved
		/// against BaseURI both when loading and when saving, so on Save it follows the interface
		/// file to its new directory.
		/// </summary>
		public string menuFileName = null;
		/// <summary>
		/// Raw value of the providers Variable's initialValue attribute, resolved against BaseURI
		/// in the same way as menuFileName.
		/// </summary>
		public string providersFileName = null;
		/// <summary>
		/// A full directory path ending in a directory separator once assigned, because the BaseURI
		/// setter normalises it; null until BaseURI is set or Load gets a rooted path.
		/// </summary>
		private string baseUri;
		/// <summary>
		/// Path of the interface file last passed to Load, combined with BaseURI when that argument
		/// was relative; Save compares against it to decide whether a write can be skipped.
		/// </summary>
		private string modelBaseUri;
		private static readonly string InterfaceResourcesTagName = "Resources/*";
		private static readonly string Interface_ResourcesTagName = "Resources";
		private static readonly string ProvidersDescTagName = "/";
		/// <summary>
		/// XPath evaluated from the document element after "root:" is prepended: it selects the
		/// initialValue attribute of a child Variable element whose name attribute is 'providers'.
		/// MenuTagName has the same form for 'menu'.
		/// </summary>
		private static readonly string ProvidersTagName = "Variable[@name='providers']/@initialValue";
		private static readonly string MenuTagName = "Variable[@name='menu']/@initialValue";
		private static readonly string InterfaceScriptsTagName = "Scripts/*";
		private static readonly string Interface_ScriptsTagName = "Scripts";
		/// <summary>
		/// Single signature shared by every change event in the model: items raise it to their
		/// collection or parent, which wrap the arguments and raise it again, until
		/// DataModel.OnResourceChanged receives it.
		/// </summary>
		public delegate void ResourceChangedEvent(ResourceChangedEventArgs args);
		public event ResourceChangedEvent OnDataChanged;
		/// <summary>
		/// Each namespace manager maps the prefix "root" to the namespace of its document's
		/// element. XPath 1.0 has no default namespace, so an unprefixed step would not match
		/// elements that sit in a default namespace; the queries therefore use "root:".
		/// </summary>
		private XmlNamespaceManager interfaceDocNamespaceManager = null;
		private XmlDocument interfaceDoc = new XmlDocument();
		/// <summary>
		/// Replaced by a new instance on every Load, so anyone holding the old reference keeps the
		/// previous collection and its subscriptions.
		/// </summary>
		public DataModel.ResourceCollection resourceCollection = null;
		private XmlNamespaceManager providersDocNamespaceManager = null;
		private XmlDocument providersDoc = new XmlDocument();
		/// <summary>
		/// Null when the providers file could not be loaded; SaveProviders then writes nothing.
		/// </summary>
		public DataModel.ProvidersCollection providersCollection = null;
		private XmlNamespaceManager menuesDocNamespaceManager = null;
		private XmlDocument menuesDoc = new XmlDocument();
		/// <summary>
		/// Null when the menu file could not be loaded; SaveMenues then writes nothing.
		/// </summary>
		public DataModel.Menues menues = null;
		
		/// <summary>
		/// Clearing XmlResolver on all three documents stops Load from resolving external
		/// resources, such as DTDs, that the files reference.
		/// </summary>
		public DataModel()
		{
			isLoaded = false;
			interfaceDoc.XmlResolver = null;
			providersDoc.XmlResolver = null;
			menuesDoc.XmlResolver = null;
		}
		public string BaseURI
		{
			get { return baseUri; }
			set { baseUri =  Path.GetFullPath(value) + System.IO.Path.DirectorySeparatorChar; }
		}
		public bool IsLoaded
		{
			get { return isLoaded; }
		}
		public bool IsModified
		{
			get { return isModified; }
		}
		public string ModelBaseUri
		{
			get { return modelBaseUri; }
		}
		public XmlDocument InterfaceDocument
		{
			get { return interfaceDoc; }
		}
		public ResourceCollection Resources
		{
			get { return resourceCollection; }
		}
		/// <summary>
		/// Handler subscribed to all three models' change events. It marks the model modified, then
		/// raises OnDataChanged with a text built from the immediate sender's type, the changed
		/// item and the message. Because collections wrap item events, changedItem is often itself
		/// a ResourceChangedEventArgs: renaming a resource arrives with the ResourceCollection as
		/// sender, the inner arguments as item and "changed" as message, so the text names both
		/// types and ends in " - changed".
		/// </summary>
		private void OnResourceChanged(ResourceChangedEventArgs args)
		{
			isModified = true;
			if (OnDataChanged != null)
			{
				OnDataChanged(new ResourceChangedEventArgs(this, args.sender.GetType().ToString() + ": " +
				                                           args.changedItem.ToString() + " - " + args.message, this));
			}
		}
		/// <summary>
		/// A relative name is combined with the current BaseURI, which must already be set, and
		/// BaseURI stays as it is, so the companion files are later looked up in BaseURI and not in
		/// any subfolder of the name. A rooted name moves BaseURI to the file's directory. The
		/// existence check runs before the try block, so a missing file raises its own
		/// ArgumentException instead of the wrapped one.
		/// </summary>
		public void Load(string interfaceFileName)
		{
			// Cleared first so that any exception below leaves the model marked as not loaded.
			isLoaded = false;
			if( !Path.IsPathRooted(interfaceFileName) )
			{
				modelBaseUri = Path.Combine(BaseURI, interfaceFileName);
			}
			else
			{
				BaseURI = Path.GetDirectoryName(Path.GetFullPath(interfaceFileName));
				modelBaseUri = interfaceFileName;
			}

			if( !File.Exists(ModelBaseUri) )
				throw new ArgumentException("Указанный файл интерфейса '" + ModelBaseUri + "' не найден."); 
            
			try
			{
				// Loading replaces the content of the same XmlDocument, so a reference obtained
				// earlier from InterfaceDocument sees the new content.
				interfaceDoc.Load(ModelBaseUri);
				interfaceDocNamespaceManager = new XmlNamespaceManager(interfaceDoc.NameTable);
				interfaceDocNamespaceManager.AddNamespace("root", interfaceDoc.DocumentElement.NamespaceURI);
				
				// The names must be read first, because LoadProviders and LoadMenues resolve
				// providersFileName and menuFileName, which this call fills. It throws when either
				// Variable attribute is absent, and that aborts the whole load.
				LoadProvidersAndMenuNames();
				LoadResources();
				LoadProviders();
				LoadMenues();

				// Reached even when the providers or menu file failed, since those steps report
				// errors themselves instead of throwing. isModified is reset so that edits made to
				// a previously loaded model do not carry over.
				isLoaded = true;
				isModified = false;
			}
			catch (Exception ex)
			{
				// Every load failure, including a missing Variable node, surfaces as an
				// ArgumentException with the original exception as InnerException.
				throw new ArgumentException("Ошибка при загрузке данных из файла интерфейса: '" + ModelBaseUri + "'", ex);
			}
            
		}
		
		/// <summary>
		/// Builds a fresh collection over the Resources child of the document element, looked up in
		/// the document's namespace.
		/// </summary>
		private void LoadResources()
		{
			resourceCollection = null;
			resourceCollection = new ResourceCollection();
			// A document without a Resources element gets an empty one, which new resources are
			// added to.
			resourceCollection.LoadFromXmlNode( interfaceDoc.DocumentElement.SelectSingleNode
			                                   (      "root:" + Interface_ResourcesTagName,
			                                    	  interfaceDocNamespaceManager )
			                                   ?? interfaceDoc.DocumentElement.AppendChild(interfaceDoc.CreateElement
			                                   (      Interface_ResourcesTagName, interfaceDoc.DocumentElement.NamespaceURI ) ) );
			// Subscribed only after the elements are read, so the Add calls made while loading
			// raise OnCollectionChanged with no listener and do not mark the model modified.
			resourceCollection.OnCollectionChanged += new ResourceChangedEvent(this.OnResourceChanged);
		}
		
		/// <summary>
		/// Any failure, from a missing file to malformed XML, is shown as a warning and leaves
		/// providersCollection null; Load then continues with the menu.
		/// </summary>
		private void LoadProviders()
		{
			providersCollection = null;
			try
			{
				string providersFullFileName = providersFileName;
				if( !Path.IsPathRooted(providersFullFileName))
				{
					providersFullFileName = Path.Combine(BaseURI, providersFullFileName);
				}
				if( !File.Exists(providersFullFileName) )
					throw new ArgumentException("Указанный файл провайдеров '" + providersFullFileName + "' не найден."); 
				
				providersDoc.Load(providersFullFileName);
				providersDocNamespaceManager = new XmlNamespaceManager(providersDoc.NameTable);
				providersDocNamespaceManager.AddNamespace("root", providersDoc.DocumentElement.NamespaceURI);
				
				// The document element itself is the collection root: each of its element children
				// becomes one Provider.
				providersCollection = new ProvidersCollection(this);
				providersCollection.LoadFromXmlNode(providersDoc.DocumentElement );
				// As with resources, the handler is attached after loading, so loading does not
				// count as a modification.
				providersCollection.OnCollectionChanged += new ResourceChangedEvent(this.OnResourceChanged);
			}
			catch (Exception e)
			{
				MessageBox.Show
				 (	  "Не удалось загрузить файл с описанием провайдеров: " + Environment.NewLine +
				  	  e.Message, "Ошибка загрузки описания провайдеров", MessageBoxButtons.OK, MessageBoxIcon.Warning   );
			}
		}
		
		/// <summary>
		/// Mirrors LoadProviders for the menu file: errors are shown as a warning and leave menues
		/// null.
		/// </summary>
		private void LoadMenues()
		{
			menues = null;
			try
			{
				string menuFullFileName = menuFileName;
				if( !Path.IsPathRooted(menuFullFileName))
				{
					menuFullFileName = Path.Combine(BaseURI, menuFullFileName);
				}
				if( !File.Exists(menuFullFileName) )
					throw new ArgumentException("Указанный файл меню '" + menuFullFileName + "' не найден."); 
				
				menuesDoc.Load(menuFullFileName);
				menuesDocNamespaceManager = new XmlNamespaceManager(menuesDoc.NameTable);
				menuesDocNamespaceManager.AddNamespace("root", menuesDoc.DocumentElement.NamespaceURI);				
				
				// Menues builds the tree recursively from the document element; elements that fail
				// are reported one by one inside that load, not here.
				menues = new Menues(this);
				menues.LoadFromXmlNode( menuesDoc.DocumentElement );
				menues.OnCollectionChanged += new ResourceChangedEvent(this.OnResourceChanged);
			}
			catch (Exception e)
			{
				MessageBox.Show
				 (	  "Не удалось загрузить файл с описанием меню: " + Environment.NewLine +
				  	  e.Message, "Ошибка загрузки описания провайдеров", MessageBoxButtons.OK, MessageBoxIcon.Warning   );
			}
		}
		/// <summary>
		/// Reads both file names from the interface document. A missing Variable attribute throws,
		/// and Load wraps that in its own ArgumentException. The values are stored as written,
		/// relative or rooted.
		/// </summary>
		private void LoadProvidersAndMenuNames()
		{
			// Ищем провайдеры
			XmlNode node = interfaceDoc.DocumentElement.SelectSingleNode
			                   (      "root:" + ProvidersTagName,
			                    	  interfaceDocNamespaceManager );
			if( node == null )
				throw new ArgumentException("Не найден тэг '" + ProvidersTagName + "' в указанном файле интерфейса'" + interfaceDoc.BaseURI + "'.");
			
			providersFileName =  node.Value.ToString();
			
			// Ищем меню
			XmlNode menuNode = interfaceDoc.DocumentElement.SelectSingleNode
			                   (      "root:" + MenuTagName,
			                    	  interfaceDocNamespaceManager );
			if( menuNode == null )
				throw new ArgumentException("Не найден тэг '" + MenuTagName + "' в указанном файле интерфейса'" + interfaceDoc.BaseURI + "'.");
			
			menuFileName =  menuNode.Value.ToString();
		}
		
		/// <summary>
		/// Writes the current providersFileName and menuFileName back into the same initialValue
		/// attributes, so names changed in memory reach the saved interface file. It throws on the
		/// same missing-attribute conditions as the load.
		/// </summary>
		private void SaveProvidersAndMenuNames(string fileName)
		{
			// Ищем провайдеры
			XmlNode node = interfaceDoc.DocumentElement.SelectSingleNode
			                   (      "root:" + ProvidersTagName,
			                    	  interfaceDocNamespaceManager );
			if( node == null )
				throw new ArgumentException("Не найден тэг '" + ProvidersTagName + "' в указанном файле интерфейса'" + interfaceDoc.BaseURI + "'.");
			
			node.Value =  providersFileName;
			
			// Ищем меню
			XmlNode menuNode = interfaceDoc.DocumentElement.SelectSingleNode
			                   (      "root:" + MenuTagName,
			                    	  interfaceDocNamespaceManager );
			if( menuNode == null )
				throw new ArgumentException("Не найден тэг '" + MenuTagName + "' в указанном файле интерфейса'" + interfaceDoc.BaseURI + "'.");
			
			menuNode.Value =  menuFileName;
		}
		
		/// <summary>
		/// ResourceCollection.Save writes the whole interface document, since the Resources element
		/// belongs to it. Save calls this before the file names are written back, and its final
		/// interfaceDoc.Save overwrites that file with the updated names.
		/// </summary>
		private void SaveResources(string fileName)
		{
			if( resourceCollection != null )
			{
				resourceCollection.Save(fileName);
			}
		}
		
		private void SaveProviders(string fileName)
		{
			if(!Path.IsPathRooted(fileName))
			{
				fileName = Path.Combine(BaseURI, fileName);
			}
			if( providersCollection != null )
			{
				providersCollection.Save(fileName);
			}
		}
		
		/// <summary>
		/// Same resolution as SaveProviders, applied to the menu file.
		/// </summary>
		private void SaveMenues(string fileName)
		{
			if(!Path.IsPathRooted(fileName))
			{
				fileName = Path.Combine(BaseURI, fileName);
			}
			if( menues != null )
			{
				menues.Save(fileName);
			}
		}
		
		public void Save(string interfaceFileName)
		{
			// не сохраняем если данные в модели и данные в исходном файле совпадают
			if(!IsModified && (ModelBaseUri == null ||
			   string.Compare(Path.GetFullPath(Path.IsPathRooted(interfaceFileName) ? interfaceFileName : Path.Combine(BaseURI, interfaceFileName)),
			                  Path.GetFullPath(ModelBaseUri), true) == 0))
				return;
			
			// BaseURI is pointed at the target directory for the duration of the save so relative
			// providers and menu names resolve beside the new interface file; the finally block
			// restores it even after a failure.
			string saveBaseUriOld = BaseURI;
			if( !Path.IsPathRooted(interfaceFileName) )
			{
				interfaceFileName = Path.Combine(BaseURI, interfaceFileName);
			}
            else
				BaseURI = Path.GetDirectoryName(Path.GetFullPath(interfaceFileName));
			
            try
            {
            	// The menu and providers files are written first and the interface file last, so a
            	// failure while writing a companion file leaves the interface file untouched. Each
            	// step saves its own XmlDocument to disk.
            	SaveMenues (menuFileName);
            	SaveProviders(providersFileName );
            	SaveResources(interfaceFileName );
            	SaveProvidersAndMenuNames(interfaceFileName);

				interfaceDoc.Save(interfaceFileName);
				// Cleared only when every write succeeded; on failure the model stays modified and
				// the error is rethrown wrapped with the interface path.
				isModified = false;
			}
			catch (Exception ex)
			{
				throw new ArgumentException("Ошибка при сохранение данных файла интерфейса: '" + interfaceFileName + "'", ex);
			}
			finally
			{
				BaseURI = saveBaseUriOld;
			}
					
		}
		
		#region Resources
		/// <summary>
		/// Payload for every change event. Collections and parent menus wrap an item's arguments as
		/// changedItem of new arguments, so a handler may receive arguments nested several levels
		/// deep.
		/// </summary>
		public class ResourceChangedEventArgs
		{
			public string message;
			public object sender;
			public object changedItem;

			public ResourceChangedEventArgs(object sender, string message, object item)
			{
				this.sender = sender;
				this.message = message;
				this.changedItem = item;
			}
		}
		
		/// <summary>
		/// Wraps one Image or Sound element of the Resources section. The element is kept in step
		/// with the fields: setters write the name and file attributes at once, and changing Type
		/// swaps the element for one with the other tag.
		/// </summary>
		public class Resource
		{
			public enum ResourceType
			{
				Sound,
				Image
			}
			public const string ImageTagName = "Image";
			public const string SoundTagName = "Sound";
			public const string NameAttrName = "name";
			public const string FileAttrName = "file";
			
			private ResourceType type;
			private string name;
			private string path;
			
			private XmlElement xmlNode;
			private ResourceCollection resourceCollection;
			
			public event ResourceChangedEvent OnResourceChanged;
			
			/// <summary>
			/// Creates the element at once, appended at the end of the collection's RootXmlNode, so
			/// the collection must have been loaded from a node before resources are created for
			/// it. The later Add finds the element already attached.
			/// </summary>
			public Resource(ResourceCollection resourceCollection, ResourceType type, string name, string path)
			{
				this.type = type;
				this.name = name;
				this.path = path;
				this.resourceCollection = resourceCollection;
				
				CreateTypedXmlNode();
			}
			
			/// <summary>
			/// Wraps an existing element without moving it. The type comes from the tag name, and
			/// any other tag throws. Missing name or file attributes leave those fields null.
			/// </summary>
			public Resource(ResourceCollection resourceCollection, XmlElement xmlElement)
			{
				this.resourceCollection = resourceCollection;
				this.xmlNode = xmlElement;
				
				switch (xmlElement.Name)
				{
					case ImageTagName:
						type =  ResourceType.Image;
						break;
					case SoundTagName:
						type =  ResourceType.Sound;
						break;
					default:
						throw new ArgumentException("Данный элкмент не представляет ресурс.");
				}
				if( xmlElement.Attributes[NameAttrName] != null )
				{
					this.name = xmlElement.Attributes[NameAttrName].Value.ToString();
				}
				if( xmlElement.Attributes[FileAttrName] != null )
				{
					this.path = xmlElement.Attributes[FileAttrName].Value.ToString();
				}
			}
			
			/// <summary>
			/// Only detaches the element from its parent; taking the resource out of the list is
			/// left to the collection, which calls this first.
			/// </summary>
			internal void Remove()
			{
				if( xmlNode.ParentNode != null )
				{
					xmlNode.ParentNode.RemoveChild(this.xmlNode);
				}
			}
			#region public properties
			
			public ResourceCollection ResourceCollection
			{
				get { return this.resourceCollection; }
			}
			
			public ResourceType Type
			{
				get {return type;}
				// CreateTypedXmlNode replaces the element with a new one of the matching tag at
				// the same position and copies the name and file attributes onto it. Example: an
				// Image named logo set to Sound becomes a Sound element named logo in the same
				// place. Attributes other than name and file are not carried over.
				set
				{
					type = value;
					CreateTypedXmlNode();
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, name + ": type changed", type));
					}
				}
			}
			
			public string Name
			{
				get {return name;}
				// The attribute is written before the event, so handlers already see the updated
				// XML.
				set
				{
					name = value;
					this.xmlNode.SetAttribute(NameAttrName, this.name);
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, name + ": name changed", name));
					}
				}
			}
			
			public string Path
			{
				get {return path;}
				// As with Name, the file attribute is updated before the event is raised.
				set
				{
					path = value;
					this.xmlNode.SetAttribute(FileAttrName, this.path);
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, name + ": file changed", name));
					}
				}
			}
				
			#endregion public properties
			#region public methods
			/// <summary>
			/// Accepts only the collection the resource was constructed with; a different or null
			/// collection throws. It then makes sure the element exists and is in the tree: a
			/// resource whose element was detached by Remove gets it appended again at the end of
			/// RootXmlNode, so re-adding a removed resource moves its element to the end.
			/// </summary>
			public void AttachToCollection( ResourceCollection resourceCollection )
			{
				if( resourceCollection == null )
				{
					throw new ArgumentNullException("Для ресурса (" + this.name + ") не зада коллекция.");
				}
				if( this.resourceCollection == null )
				{
					throw new ArgumentException("Данные ресурс (" + this.name + ") не принадлежит коллекции.");
				}
				if( this.resourceCollection != resourceCollection )
				{
					throw new ArgumentException("Данные ресурс (" + this.name + ") не принадлежит данной коллекции.");
				}
				
				if (this.xmlNode == null)
				{
					CreateTypedXmlNode();
				}
				else if ( this.xmlNode.ParentNode == null)
				{
					this.resourceCollection.RootXmlNode.AppendChild(this.xmlNode);
				}
			}
			#endregion public methods
			#region private methods
			/// <summary>
			/// Builds an element named after the current type in the collection's document. An
			/// existing element is swapped in place with ReplaceChild, which keeps its position;
			/// otherwise the new element is appended to RootXmlNode. Name and file are then written
			/// onto the new element.
			/// </summary>
			private void CreateTypedXmlNode()
			{
				if( this.resourceCollection == null )
				{
					throw new ArgumentException("Данные ресурс (" + this.name + ") не принадлежит коллекции.");
				}
				XmlElement newNode;
				switch ( this.type )
				{
					case ResourceType.Sound:
						newNode = this.resourceCollection.RootXmlNode.OwnerDocument.CreateElement(SoundTagName); 
						break;
					case ResourceType.Image:
						newNode = this.resourceCollection.RootXmlNode.OwnerDocument.CreateElement(ImageTagName); 
						break;
					default:
						throw new ArgumentException("Не ожиданные тип ресурса: " + this.type.ToString());
				}
				
				if (this.xmlNode != null)
				{
					this.xmlNode.ParentNode.ReplaceChild(newNode, this.xmlNode);
				}
				else
				{
					this.resourceCollection.RootXmlNode.AppendChild(newNode);
				}
				this.xmlNode = newNode;
				this.xmlNode.SetAttribute(NameAttrName, this.name);
				this.xmlNode.SetAttribute(FileAttrName, this.path);
			}
			#endregion private methods
		}
		
		/// <summary>
		/// List of Resource objects backed by an ArrayList, with the Resources element as
		/// RootXmlNode. The typed methods do the work and the explicit IList members forward to
		/// them, ignoring values that are not resources. Adding and removing keep the XML in step,
		/// and every change is reported through OnCollectionChanged.
		/// </summary>
		public class ResourceCollection :IList
		{
			public event ResourceChangedEvent OnCollectionChanged;
			
			/// <summary>
			/// List order follows the Add and Insert calls. Insert does not reposition XML: a
			/// resource's element stays where its constructor or AttachToCollection appended it, so
			/// list index and element position can differ.
			/// </summary>
			private ArrayList resourceCollection = new ArrayList();
			
			private XmlNode rootXmlNode;
			
			#region interface IList
	
			bool IList.IsReadOnly
			{
				get { return this.resourceCollection.IsReadOnly; }
			}
			
	        object IList.this[int index]
	        {
	            get { return resourceCollection[index]; }
	            // Replaces only the list slot: the previous item's element stays in the document,
	            // and the new item is neither attached nor subscribed, so its own changes are not
	            // forwarded.
	            set 
	            { 
	            	this.resourceCollection[index] = value;
	            	if( OnCollectionChanged != null )
					{
						OnCollectionChanged(new ResourceChangedEventArgs(this, "changed", value));
					}
	            }
	        }
	
			/// <summary>
			/// Detaches the element before removing the list entry, then reports the removed
			/// resource.
			/// </summary>
			void IList.RemoveAt(int index)
			{
				Resource resource = resourceCollection[index] as Resource;
				resource.Remove();
				resourceCollection.RemoveAt(index);
				if( OnCollectionChanged != null )
				{
					OnCollectionChanged(new ResourceChangedEventArgs(this, "removed", resource));
				}
			}
	
			void IList.Insert(int index, object value)
			{
				if(value is Resource)
				{
					Insert (index, value as Resource);
				}
			}
	
			void IList.Remove(object value)
			{
				if(value is Resource)
				{
					Remove(value as Resource);
				}
			}
	
	        bool IList.Contains(object value)
	        {
	        	return (value is Resource && Contains(value as Resource));
	        }
	
			/// <summary>
			/// Goes through Remove for each item so every element is detached and each removal is
			/// reported, then raises one more "cleared" event. The list is already empty when the
			/// ArrayList's Clear runs.
			/// </summary>
			void IList.Clear()
			{
				while (this.resourceCollection.Count > 0)
				{
					Remove(resourceCollection[0] as Resource);
				}
				this.resourceCollection.Clear();
				if( OnCollectionChanged != null )
				{
					OnCollectionChanged(new ResourceChangedEventArgs(this, "cleared", this));
				}
			}
	
			int IList.IndexOf(object value)
			{
				if( value is Resource )
				{
					return IndexOf( value as Resource);
				}
				return -1;
			}
			
			/// <summary>
			/// Values that are not Resource objects are ignored and -1 is returned instead of an
			/// exception, the same value IndexOf gives for a missing item.
			/// </summary>
			int IList.Add(object value)
			{
				if (value is Resource)
				{
					return Add(value as Resource);
				}
				return -1;
			}
			#endregion interface IList
			
			#region ICollection interface
			
	        public bool	IsFixedSize
			{
	            get { return resourceCollection.IsFixedSize; }
			}
	
	        public bool	IsSynchronized
			{
	            get { return resourceCollection.IsSynchronized; }
			}
			
	        public int		Count
	        {
	            get { return resourceCollection.Count; }
	        }
	
	        public void CopyTo(Array array, int index)
	        {
	            resourceCollection.CopyTo(array, index);
	        }
	
	        public object SyncRoot
	        {
	            get { return resourceCollection.SyncRoot; }
	        }
			
			#endregion ICollection interface
			
			#region IEnumerable interface
			public IEnumerator GetEnumerator()
			{
				return resourceCollection.GetEnumerator();
			}
			
			#endregion IEnumerable interface
				
			#region public properties
	
			public XmlNode RootXmlNode
			{
				get {return rootXmlNode;}
			}
			
			#endregion public properties
	
			#region private methods
			
			/// <summary>
			/// Forwards an item's change upward, with the item's own arguments as changedItem and
			/// "changed" as message.
			/// </summary>
			private void OnCollectionItemChanged( ResourceChangedEventArgs args )
			{
				if( OnCollectionChanged != null )
				{
					OnCollectionChanged(new ResourceChangedEventArgs(this, "changed", args));
				}
			}
			#endregion private methods

			#region public methods
        
			/// <summary>
			/// A null resource is ignored. The resource is attached first, which throws if it was
			/// built for another collection, so a rejected resource never enters the list.
			/// </summary>
			public void Insert(int index, Resource resource)
			{
				if (resource != null)
				{
					resource.AttachToCollection(this);
					resourceCollection.Insert(index, resource);
					resource.OnResourceChanged += new ResourceChangedEvent(this.OnCollectionItemChanged);
					if( OnCollectionChanged != null )
					{
						OnCollectionChanged(new ResourceChangedEventArgs(this, "inserted", resource));
					}
				}
			}
			
			/// <summary>
			/// Throws when the resource is not in this list. The element is detached before the
			/// list entry goes, and the change is reported last.
			/// </summary>
			public void Remove(Resource resource)
			{
				if (!this.Contains(resource))
				{
					throw new ArgumentException("resource");
				}
				resource.Remove();
				resourceCollection.Remove(resource);
				if( OnCollectionChanged != null )
				{
					OnCollectionChanged(new ResourceChangedEventArgs(this, "removed", resource));
				}
			}
			
			public bool Contains(Resource resource)
			{
				return resourceCollection.Contains(resource);
			}
			
			/// <summary>
			/// Linear search by exact, case-sensitive name; AddNewUniqueItem uses it to test
			/// candidate names. A null name matches resources loaded without a name attribute.
			/// </summary>
			public bool Contains(string resourceName)
			{
                foreach (Resource resource in resourceCollection)
                    if (resource.Name == resourceName) 
                        return true;
				return false;
			}
			
			public int IndexOf(Resource resource)
			{
				return resourceCollection.IndexOf(resource);
			}
			
			/// <summary>
			/// Subscribes to the resource and reports "added" before attaching and listing it, so a
			/// handler still sees the old Count. There is no duplicate check: adding the same
			/// resource twice lists it twice and subscribes twice, so each later change of it is
			/// reported twice. A null resource returns -1.
			/// </summary>
			public int Add (Resource resource)
			{
				if (resource != null)
				{
					resource.OnResourceChanged += new ResourceChangedEvent(this.OnCollectionItemChanged);
					if( OnCollectionChanged != null )
					{
						OnCollectionChanged(new ResourceChangedEventArgs(this, "added", resource));
					}
					resource.AttachToCollection(this);
					return resourceCollection.Add(resource);
				}				
				return -1;
			}
			/// <summary>
			/// The constructor creates and appends the element, so the AttachToCollection call made
			/// by Add finds nothing left to do.
			/// </summary>
			public int Add(Resource.ResourceType type, string name, string path)
			{
				return Add(new Resource(this, type, name, path));
			}
			public Resource this[int index]
	        {
	            get { return resourceCollection[index] as Resource; }
	            set 
	            { 
	            	this.resourceCollection[index] = value;
	            	if( OnCollectionChanged != null )
					{
						OnCollectionChanged(new ResourceChangedEventArgs(this, "changed", value));
					}
	            }
	        }

			/// <summary>
			/// Starts from the type name plus "_0", e.g. "Sound_0", and keeps passing the candidate
			/// through Utils.MakeUniqueName while any resource already has that name. The new
			/// resource has an empty file path and is added to both the list and the XML.
			/// </summary>
			public Resource AddNewUniqueItem(Resource.ResourceType resourceType)
			{
				string tagName = resourceType.ToString();
				string resourceName = tagName + "_0";
				while (Contains(resourceName))
					resourceName = Utils.MakeUniqueName(resourceName);
				Resource resource = new Resource( this, resourceType, resourceName, string.Empty);
				this.Add( resource );
				return resource;
			}
			
			public Resource AddNewUniqueItem()
			{
				return AddNewUniqueItem(Resource.ResourceType.Image);
			}
			
			/// <summary>
			/// Keeps the node as RootXmlNode, even when it is null, and lists its resource
			/// children. Existing entries are not cleared; DataModel calls this on a freshly
			/// created collection.
			/// </summary>
			public void LoadFromXmlNode(XmlNode xmlNode)
			{
				rootXmlNode =  xmlNode;
				if( rootXmlNode != null)
					LoadFromXmlNodeList(xmlNode.ChildNodes);
			}
			
			private void LoadFromXmlNodeList(XmlNodeList xmlNode)
			{
				foreach ( XmlNode node in xmlNode)
				{
					if( node.NodeType == XmlNodeType.Element )
						AddFromXmlNode(node as XmlElement);
				}
			}
			/// <summary>
			/// Only Image and Sound elements become resources; other elements stay in the document
			/// unlisted and are saved unchanged. Each resource found goes through Add and raises
			/// "added".
			/// </summary>
			private void AddFromXmlNode(XmlElement node)
			{
				switch (node.Name)
				{
					case Resource.ImageTagName:
					case Resource.SoundTagName:
						this.Add ( new Resource(this, node ));
						break;
				}
			}
			
			/// <summary>
			/// Saves the whole document that owns RootXmlNode, not just the Resources element; a
			/// collection without a root writes nothing.
			/// </summary>
			public void Save(string fileName)
			{
				if (rootXmlNode != null)
				{
					rootXmlNode.OwnerDocument.Save(fileName);
				}
			}
			
			#endregion public methods
		}// class ResourceCollection

		#endregion Resources
		
		#region Providers
		/// <summary>
		/// One provider description: a Provider element whose settings are child elements, each
		/// holding its value in a "value" attribute. Each setting has a default that means absent:
		/// empty string for text, -1 for amounts and the minimal length, false for the warning flag
		/// and 0 for the commission type. EnsureXmlNode adds or removes child elements to match,
		/// and SaveXmlNode writes the values.
		/// </summary>
		public class Provider
		{
			private static readonly string Value_TagName = "value";
			private static readonly string Name_TagName = "name";
			
			private static readonly string Provider_TagName = "Provider";
			private static readonly string ProviderID_TagName = "provider";
			private static readonly string ProviderName_TagName = "providerName";
			private static readonly string HeaderImage_TagName = "headerImage";
			private static readonly string ContractNumberRegex_TagName = "contractNumberRegex";
			private static readonly string MinSum_TagName = "minSum";
			private static readonly string Commission_TagName = "commission";
			private static readonly string MinimalCommissionSum_TagName = "minimalCommissionSum";
			private static readonly string WatermarkSum_TagName = "watermarkSum";
			private static readonly string CommissionText_TagName = "commissionText";
			private static readonly string PaymentDescription_TagName = "paymentDescription";
			private static readonly string PaymentParameter1_TagName = "paymentParameter1";
			private static readonly string PaymentParameter_Desc_TagName = "paymentParameter_Desc";
			private static readonly string CheckParameter1_TagName = "checkParameter1";
			private static readonly string CheckParameter2_TagName = "checkParameter2";
			private static readonly string IsShowWarning_TagName = "isShowWarning";
			private static readonly string OperatorWarningMessage_TagName = "operatorWarningMessage";
			private static readonly string ContractNumberLeftMessage_TagName = "contractNumberLeftMessage";
			private static readonly string ContractNumberRightMessage_TagName = "contractNumberRightMessage";
			private static readonly string ContractNumberLabel_TagName = "contractNumberLabel";
			private static readonly string ContractNumberMinimalLength_TagName = "contractNumberMinimalLength";
			private static readonly string ContractNumberFormatPattern_TagName = "contractNumberFormatPattern";
			private static readonly string ContractNumberIntervalPattern_TagName = "contractNumberIntervalPattern";
			private static readonly string PaymentCreateRequestHandlerName_TagName = "paymentCreateRequestHandlerName";
			private static readonly string СommisionType_TagName = "commisionType";
			
			/// <summary>
			/// Display texts offered for the commission type; the type itself is kept as an int in
			/// commisionType.
			/// </summary>
			public static readonly string[] CommisionTypes =
			 new string[] { "Процентная комиссия", "Смешанная комиссия", "Пороговая комиссия" };
			
			//Данные
			private string id = String.Empty;
			private string name = String.Empty;
			private string headerImage = String.Empty;
			private string contractNumberRegex = String.Empty;
			/// <summary>
			/// -1 marks the amount as unset: EnsureXmlNode removes the minSum child for it, so -1
			/// itself can never be saved.
			/// </summary>
			private decimal minSum = -1;
			private decimal commission = -1;
			private decimal minimalCommissionSum = -1;
			private decimal watermarkSum = -1;
			private string commissionText = String.Empty;
			private string paymentDescription = String.Empty;
			private string paymentParameter1 = String.Empty;
			private string paymentParameter_Desc = String.Empty;
			private string checkParameter1 = String.Empty;
			private string checkParameter2 = String.Empty;
			private bool isShowWarning = false;
			private string operatorWarningMessage = String.Empty;
			private string contractNumberLeftMessage = String.Empty;
			private string contractNumberRightMessage = String.Empty;
			private string contractNumberLabel = String.Empty;
			private decimal contractNumberMinimalLength = -1;
			private string contractNumberFormatPattern = String.Empty;
			private string contractNumberIntervalPattern = String.Empty;
			private string paymentCreateRequestHandlerName = String.Empty;
			private int commisionType = 0;

			/// <summary>
			/// Internal so ProvidersCollection can attach and detach the element directly.
			/// </summary>
			internal XmlElement xmlNode;
			private ProvidersCollection providersCollection;
			
			public event ResourceChangedEvent OnResourceChanged;
			
			#region Ctor
			/// <summary>
			/// Creates a Provider element appended to the collection root; EnsureXmlNode then adds
			/// a providerName child because the name is set, but its value attribute is written
			/// only by SaveXmlNode.
			/// </summary>
			public Provider(ProvidersCollection providersCollection, string name)
			{
				this.providersCollection = providersCollection;
				this.name = name;
				CreateTypedXmlNode();
			}
			
			/// <summary>
			/// Reads the settings through the property setters; no handler can be attached yet, so
			/// loading raises no change events.
			/// </summary>
			public Provider(ProvidersCollection providersCollection, XmlElement xmlElement)
			{
				this.providersCollection = providersCollection;
				this.xmlNode = xmlElement;
				LoadFromXmlNode();
			}
			#endregion Ctor
			
			#region Remove
			/// <summary>
			/// Detaches the element and then calls the collection's Remove, which raises its
			/// "remove" event and drops the list entry.
			/// </summary>
			public void Remove()
			{
				xmlNode.ParentNode.RemoveChild(this.xmlNode);
				this.providersCollection.Remove(this);
			}
			#endregion Remove
			
			#region public properties
			
			public ProvidersCollection ResourceCollection
			{
				get { return this.providersCollection; }
			}
			
			public string ID
			{
				get {return id;}
				set
				{
					id = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "id", id));
					}
				}
			}
			public string Name
			{
				get {return name;}
				set
				{
					name = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "id", name));
					}
				}
			}
			public string HeaderImage
			{
				get {return headerImage;}
				set
				{
					headerImage = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "headerImage", headerImage));
					}
				}
			}
			public string ContractNumberRegex
			{
				get {return contractNumberRegex;}
				set
				{
					contractNumberRegex = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "contractNumberRegex", contractNumberRegex));
					}
				}
			}
			public string CommissionText
			{
				get {return commissionText;}
				set
				{
					commissionText = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "commissionText", commissionText));
					}
				}
			}
			public decimal MinSum
			{
				get {return minSum;}
				set
				{
					minSum = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "minSum", minSum));
					}
				}
			}
			public decimal Commission
			{
				get {return commission;}
				set
				{
					commission = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "commission", commission));
					}
				}
			}
			public decimal MinimalCommissionSum
			{
				get {return minimalCommissionSum;}
				set
				{
					minimalCommissionSum = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "minimalCommissionSum", minimalCommissionSum));
					}
				}
			}
			public decimal WatermarkSum
			{
				get {return watermarkSum;}
				set
				{
					watermarkSum = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "watermarkSum", watermarkSum));
					}
				}
			}
			public string PaymentDescription
			{
				get {return paymentDescription;}
				set
				{
					paymentDescription = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "paymentDescription", paymentDescription));
					}
				}
			}
			public string PaymentParameter1
			{
				get {return paymentParameter1;}
				set
				{
					paymentParameter1 = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "paymentParameter1", paymentParameter1));
					}
				}
			}
			public string PaymentParameter_Desc
			{
				get {return paymentParameter_Desc;}
				set
				{
					paymentParameter_Desc = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "paymentParameter_Desc", paymentParameter_Desc));
					}
				}
			}
			public string CheckParameter1
			{
				get {return checkParameter1;}
				set
				{
					checkParameter1 = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "checkParameter1", checkParameter1));
					}
				}
			}
			public string CheckParameter2
			{
				get {return checkParameter2;}
				set
				{
					checkParameter2 = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "checkParameter2", checkParameter2));
					}
				}
			}
			public string OperatorWarningMessage
			{
				get {return operatorWarningMessage;}
				set
				{
					operatorWarningMessage = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "operatorWarningMessage", operatorWarningMessage));
					}
				}
			}
			public bool IsShowWarning
			{
				get {return isShowWarning;}
				set
				{
					isShowWarning = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "isShowWarning", isShowWarning));
					}
				}
			}
			public string ContractNumberRightMessage
			{
				get {return contractNumberRightMessage;}
				set
				{
					contractNumberRightMessage = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "contractNumberRightMessage", contractNumberRightMessage));
					}
				}
			}
			public string ContractNumberLeftMessage
			{
				get {return contractNumberLeftMessage;}
				set
				{
					contractNumberLeftMessage = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "contractNumberLeftMessage", contractNumberLeftMessage));
					}
				}
			}
			public string ContractNumberLabel
			{
				get {return contractNumberLabel;}
				set
				{
					contractNumberLabel = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "contractNumberLabel", contractNumberLabel));
					}
				}
			}
			public decimal ContractNumberMinimalLength
			{
				get {return contractNumberMinimalLength;}
				set
				{
					contractNumberMinimalLength = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "contractNumberMinimalLength", contractNumberMinimalLength));
					}
				}
			}
			public string ContractNumberFormatPattern
			{
				get {return contractNumberFormatPattern;}
				set
				{
					contractNumberFormatPattern = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "contractNumberFormatPattern", contractNumberFormatPattern));
					}
				}
			}
			public string ContractNumberIntervalPattern
			{
				get {return contractNumberIntervalPattern;}
				set
				{
					contractNumberIntervalPattern = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "contractNumberIntervalPattern", contractNumberIntervalPattern));
					}
				}
			}
			
			public string PaymentCreateRequestHandlerName
			{
				get {return paymentCreateRequestHandlerName;}
				set
				{
					paymentCreateRequestHandlerName = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "paymentCreateRequestHandlerName", paymentCreateRequestHandlerName));
					}
				}
			}
			public int CommisionType
			{
				get {return commisionType;}
				set
				{
					commisionType = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "commisionType", commisionType));
					}
				}
			}
			public ProvidersCollection		OwnerCollection
			{
				get {return this.providersCollection;}
			}
			
			#endregion public properties
			#region private methods
			/// <summary>
			/// Creates a new Provider element in the collection's document, replacing the current
			/// element in place if there is one, and then adds the children the current values
			/// need.
			/// </summary>
			private void CreateTypedXmlNode()
			{
				if( providersCollection == null )
				{
					throw new ArgumentException("Данные ресурс (" + name + ") не принадлежит коллекции.");
				}
				XmlElement newNode = providersCollection.RootXmlNode.OwnerDocument.CreateElement(Provider_TagName); 
				
				if (xmlNode != null)
				{
					xmlNode.ParentNode.ReplaceChild(newNode, xmlNode);
				}
				else
				{
					providersCollection.RootXmlNode.AppendChild(newNode);
				}
				xmlNode = newNode;
				EnsureXmlNode();
			}
			/// <summary>
			/// Each setting is read only when its child element and value attribute both exist; the
			/// others keep their defaults. Numbers are parsed with decimal.Parse and int.Parse
			/// under the current culture, as SaveXmlNode formats them, and a value that does not
			/// parse throws out of the constructor, which ProvidersCollection catches to skip the
			/// provider.
			/// </summary>
			private void LoadFromXmlNode()
			{
				//ID
				if (xmlNode[ProviderID_TagName] != null &&
				    xmlNode[ProviderID_TagName].Attributes != null &&
				    xmlNode[ProviderID_TagName].Attributes[Value_TagName] != null)
				{
					ID = xmlNode[ProviderID_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//Name
				if (xmlNode[ProviderName_TagName] != null &&
				    xmlNode[ProviderName_TagName].Attributes != null &&
				    xmlNode[ProviderName_TagName].Attributes[Value_TagName] != null)
				{
					Name = xmlNode[ProviderName_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//HeaderImage
				if (xmlNode[HeaderImage_TagName] != null &&
				    xmlNode[HeaderImage_TagName].Attributes != null &&
				    xmlNode[HeaderImage_TagName].Attributes[Value_TagName] != null)
				{
					HeaderImage = xmlNode[HeaderImage_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//Commission
				if (xmlNode[Commission_TagName] != null &&
				    xmlNode[Commission_TagName].Attributes != null &&
				    xmlNode[Commission_TagName].Attributes[Value_TagName] != null)
				{
					Commission = decimal.Parse(xmlNode[Commission_TagName].Attributes[Value_TagName].Value.ToString());
				}
				//MinimalCommissionSum
				if (xmlNode[MinimalCommissionSum_TagName] != null &&
				    xmlNode[MinimalCommissionSum_TagName].Attributes != null &&
				    xmlNode[MinimalCommissionSum_TagName].Attributes[Value_TagName] != null)
				{
					MinimalCommissionSum = decimal.Parse(xmlNode[MinimalCommissionSum_TagName].Attributes[Value_TagName].Value.ToString());
				}
				//WatermarkSum
				if (xmlNode[WatermarkSum_TagName] != null &&
				    xmlNode[WatermarkSum_TagName].Attributes != null &&
				    xmlNode[WatermarkSum_TagName].Attributes[Value_TagName] != null)
				{
					WatermarkSum = decimal.Parse(xmlNode[WatermarkSum_TagName].Attributes[Value_TagName].Value.ToString());
				}
				//CommissionText
				if (xmlNode[CommissionText_TagName] != null &&
				    xmlNode[CommissionText_TagName].Attributes != null &&
				    xmlNode[CommissionText_TagName].Attributes[Value_TagName] != null)
				{
					CommissionText = xmlNode[CommissionText_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//ContractNumberRegex
				if (xmlNode[ContractNumberRegex_TagName] != null &&
				    xmlNode[ContractNumberRegex_TagName].Attributes != null &&
				    xmlNode[ContractNumberRegex_TagName].Attributes[Value_TagName] != null)
				{
					ContractNumberRegex = xmlNode[ContractNumberRegex_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//MinSum
				if (xmlNode[MinSum_TagName] != null &&
				    xmlNode[MinSum_TagName].Attributes != null &&
				    xmlNode[MinSum_TagName].Attributes[Value_TagName] != null)
				{
					MinSum = decimal.Parse(xmlNode[MinSum_TagName].Attributes[Value_TagName].Value.ToString());
				}
				//PaymentDescription
				if (xmlNode[PaymentDescription_TagName] != null &&
				    xmlNode[PaymentDescription_TagName].Attributes != null &&
				    xmlNode[PaymentDescription_TagName].Attributes[Value_TagName] != null)
				{
					PaymentDescription = xmlNode[PaymentDescription_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//PaymentParameter1
				if (xmlNode[PaymentParameter1_TagName] != null &&
				    xmlNode[PaymentParameter1_TagName].Attributes != null &&
				    xmlNode[PaymentParameter1_TagName].Attributes[Value_TagName] != null)
				{
					PaymentParameter1 = xmlNode[PaymentParameter1_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//PaymentParameter_Desc
				if (xmlNode[PaymentParameter_Desc_TagName] != null &&
				    xmlNode[PaymentParameter_Desc_TagName].Attributes != null &&
				    xmlNode[PaymentParameter_Desc_TagName].Attributes[Value_TagName] != null)
				{
					PaymentParameter_Desc = xmlNode[PaymentParameter_Desc_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//CheckParameter1
				if (xmlNode[CheckParameter1_TagName] != null &&
				    xmlNode[CheckParameter1_TagName].Attributes != null &&
				    xmlNode[CheckParameter1_TagName].Attributes[Value_TagName] != null)
				{
					CheckParameter1 = xmlNode[CheckParameter1_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//CheckParameter2
				if (xmlNode[CheckParameter2_TagName] != null &&
				    xmlNode[CheckParameter2_TagName].Attributes != null &&
				    xmlNode[CheckParameter2_TagName].Attributes[Value_TagName] != null)
				{
					CheckParameter2 = xmlNode[CheckParameter2_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//IsShowWarning
				if (xmlNode[IsShowWarning_TagName] != null &&
				    xmlNode[IsShowWarning_TagName].Attributes != null &&
				    xmlNode[IsShowWarning_TagName].Attributes[Value_TagName] != null)
				{
					// Stored as an integer: "0" reads as false and any other number, e.g. "1" or
					// "2", as true.
					IsShowWarning = Convert.ToBoolean(int.Parse(xmlNode[IsShowWarning_TagName].Attributes[Value_TagName].Value.ToString()));
				}
				//OperatorWarningMessage
				if (xmlNode[OperatorWarningMessage_TagName] != null &&
				    xmlNode[OperatorWarningMessage_TagName].Attributes != null &&
				    xmlNode[OperatorWarningMessage_TagName].Attributes[Value_TagName] != null)
				{
					OperatorWarningMessage = xmlNode[OperatorWarningMessage_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//ContractNumberLeftMessage
				if (xmlNode[ContractNumberLeftMessage_TagName] != null &&
				    xmlNode[ContractNumberLeftMessage_TagName].Attributes != null &&
				    xmlNode[ContractNumberLeftMessage_TagName].Attributes[Value_TagName] != null)
				{
					ContractNumberLeftMessage = xmlNode[ContractNumberLeftMessage_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//ContractNumberRightMessage
				if (xmlNode[ContractNumberRightMessage_TagName] != null &&
				    xmlNode[ContractNumberRightMessage_TagName].Attributes != null &&
				    xmlNode[ContractNumberRightMessage_TagName].Attributes[Value_TagName] != null)
				{
					ContractNumberRightMessage = xmlNode[ContractNumberRightMessage_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//ContractNumberLabel
				if (xmlNode[ContractNumberLabel_TagName] != null &&
				    xmlNode[ContractNumberLabel_TagName].Attributes != null &&
				    xmlNode[ContractNumberLabel_TagName].Attributes[Value_TagName] != null)
				{
					ContractNumberLabel = xmlNode[ContractNumberLabel_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//ContractNumberMinimalLength
				if (xmlNode[ContractNumberMinimalLength_TagName] != null &&
				    xmlNode[ContractNumberMinimalLength_TagName].Attributes != null &&
				    xmlNode[ContractNumberMinimalLength_TagName].Attributes[Value_TagName] != null)
				{
					ContractNumberMinimalLength = decimal.Parse(xmlNode[ContractNumberMinimalLength_TagName].Attributes[Value_TagName].Value.ToString());
				}
				//ContractNumberFormatPattern
				if (xmlNode[ContractNumberFormatPattern_TagName] != null &&
				    xmlNode[ContractNumberFormatPattern_TagName].Attributes != null &&
				    xmlNode[ContractNumberFormatPattern_TagName].Attributes[Value_TagName] != null)
				{
					ContractNumberFormatPattern = xmlNode[ContractNumberFormatPattern_TagName].Attributes[Value_TagName].Value.ToString();
				}
				//ContractNumberIntervalPattern
				if (xmlNode[ContractNumberIntervalPattern_TagName] != null &&
				    xmlNode[ContractNumberIntervalPattern_TagName].Attributes != null &&
				    xmlNode[ContractNumberIntervalPattern_TagName].Attributes[Value_TagName] != null)
				{
					ContractNumberIntervalPattern = xmlNode[ContractNumberIntervalPattern_TagName].Attributes[Value_TagName].Value.ToString();
				}

				//PaymentCreateRequestHandlerName
				if (xmlNode[PaymentCreateRequestHandlerName_TagName] != null &&
				    xmlNode[PaymentCreateRequestHandlerName_TagName].Attributes != null &&
				    xmlNode[PaymentCreateRequestHandlerName_TagName].Attributes[Value_TagName] != null)
				{
					PaymentCreateRequestHandlerName = xmlNode[PaymentCreateRequestHandlerName_TagName].Attributes[Value_TagName].Value.ToString();
				}
				if (xmlNode[СommisionType_TagName] != null &&
				    xmlNode[СommisionType_TagName].Attributes != null &&
				    xmlNode[СommisionType_TagName].Attributes[Value_TagName] != null)
				{
					CommisionType = int.Parse(xmlNode[СommisionType_TagName].Attributes[Value_TagName].Value.ToString());
				}
				
			}
			/// <summary>
			/// Makes the set of child elements match the values: a child is created for each
			/// setting that differs from its default and removed for one that equals it. New
			/// children are appended in the order of the checks below and get no value attribute
			/// here; SaveXmlNode fills them in. Example: Commission changed from -1 to 2.5 appends
			/// an empty commission child, and setting it back to -1 removes it.
			/// </summary>
			private void EnsureXmlNode()
			{
				if (this.xmlNode == null)
				{
					throw new ArgumentNullException("this.xmlNode");
				}
				
				//ID
				if (ID != String.Empty)
				{
					if (xmlNode[ProviderID_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(ProviderID_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[ProviderID_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[ProviderID_TagName]);
				}
				
				//Name
				if (Name != String.Empty)
				{
					if (xmlNode[ProviderName_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(ProviderName_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[ProviderName_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[ProviderName_TagName]);
				}
				
				//HeaderImage
				if (HeaderImage != String.Empty)
				{
					if (xmlNode[HeaderImage_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(HeaderImage_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[HeaderImage_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[HeaderImage_TagName]);
				}
				
				//Commission
				if (Commission != -1)
				{
					if (xmlNode[Commission_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(Commission_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[Commission_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[Commission_TagName]);
				}

				//MinimalCommissionSum
				if (MinimalCommissionSum != -1)
				{
					if (xmlNode[MinimalCommissionSum_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(MinimalCommissionSum_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[MinimalCommissionSum_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[MinimalCommissionSum_TagName]);
				}
				
				//WatermarkSum
				if (WatermarkSum != -1)
				{
					if (xmlNode[WatermarkSum_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(WatermarkSum_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[WatermarkSum_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[WatermarkSum_TagName]);
				}

				//CommissionText
				if (CommissionText != String.Empty)
				{
					if (xmlNode[CommissionText_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(CommissionText_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[CommissionText_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[CommissionText_TagName]);
				}
				
				//ContractNumberRegex
				if (ContractNumberRegex != String.Empty)
				{
					if (xmlNode[ContractNumberRegex_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(ContractNumberRegex_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[ContractNumberRegex_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[ContractNumberRegex_TagName]);
				}
				
				//MinSum
				if (MinSum != -1)
				{
					if (xmlNode[MinSum_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(MinSum_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[MinSum_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[MinSum_TagName]);
				}

				//PaymentDescription
				if (PaymentDescription != String.Empty)
				{
					if (xmlNode[PaymentDescription_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(PaymentDescription_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[PaymentDescription_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[PaymentDescription_TagName]);
				}
				
				//PaymentParameter1
				if (PaymentParameter1 != String.Empty)
				{
					if (xmlNode[PaymentParameter1_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(PaymentParameter1_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[PaymentParameter1_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[PaymentParameter1_TagName]);
				}
				
				//PaymentParameter_Desc
				if (PaymentParameter_Desc != String.Empty)
				{
					if (xmlNode[PaymentParameter_Desc_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(PaymentParameter_Desc_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[PaymentParameter_Desc_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[PaymentParameter_Desc_TagName]);
				}
				
				//CheckParameter1
				if (CheckParameter1 != String.Empty)
				{
					if (xmlNode[CheckParameter1_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(CheckParameter1_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[CheckParameter1_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[CheckParameter1_TagName]);
				}
				
				//CheckParameter2
				if (CheckParameter2 != String.Empty)
				{
					if (xmlNode[CheckParameter2_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(CheckParameter2_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[CheckParameter2_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[CheckParameter2_TagName]);
				}

				//IsShowWarning
				if (IsShowWarning)
				{
					if (xmlNode[IsShowWarning_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(IsShowWarning_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[IsShowWarning_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[IsShowWarning_TagName]);
				}
				
				//OperatorWarningMessage
				if (OperatorWarningMessage != String.Empty)
				{
					if (xmlNode[OperatorWarningMessage_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(OperatorWarningMessage_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[OperatorWarningMessage_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[OperatorWarningMessage_TagName]);
				}
				
				//ContractNumberLeftMessage
				if (ContractNumberLeftMessage != String.Empty)
				{
					if (xmlNode[ContractNumberLeftMessage_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(ContractNumberLeftMessage_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[ContractNumberLeftMessage_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[ContractNumberLeftMessage_TagName]);
				}

				//ContractNumberRightMessage
				if (ContractNumberRightMessage != String.Empty)
				{
					if (xmlNode[ContractNumberRightMessage_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(ContractNumberRightMessage_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[ContractNumberRightMessage_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[ContractNumberRightMessage_TagName]);
				}
				
				//ContractNumberLabel
				if (ContractNumberLabel != String.Empty)
				{
					if (xmlNode[ContractNumberLabel_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(ContractNumberLabel_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[ContractNumberLabel_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[ContractNumberLabel_TagName]);
				}
				
				//ContractNumberFormatPattern
				if (ContractNumberFormatPattern != String.Empty)
				{
					if (xmlNode[ContractNumberFormatPattern_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(ContractNumberFormatPattern_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[ContractNumberFormatPattern_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[ContractNumberFormatPattern_TagName]);
				}
	
				//ContractNumberIntervalPattern
				if (ContractNumberIntervalPattern != String.Empty)
				{
					if (xmlNode[ContractNumberIntervalPattern_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(ContractNumberIntervalPattern_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[ContractNumberIntervalPattern_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[ContractNumberIntervalPattern_TagName]);
				}
				
				//paymentCreateRequestHandlerName
				if (PaymentCreateRequestHandlerName != String.Empty)
				{
					if (xmlNode[PaymentCreateRequestHandlerName_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(PaymentCreateRequestHandlerName_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[PaymentCreateRequestHandlerName_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[PaymentCreateRequestHandlerName_TagName]);
				}

				//ContractNumberMinimalLength
				if (ContractNumberMinimalLength != -1)
				{
					if (xmlNode[ContractNumberMinimalLength_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(ContractNumberMinimalLength_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[ContractNumberMinimalLength_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[ContractNumberMinimalLength_TagName]);
				}
				
				if (CommisionType != 0)
				{
					if (xmlNode[СommisionType_TagName] == null)
					{
						System.Xml.XmlElement childNode = xmlNode.OwnerDocument.CreateElement(СommisionType_TagName);
						this.xmlNode.AppendChild(childNode);
					}
				}
				else if (xmlNode[СommisionType_TagName] != null)
				{
					xmlNode.RemoveChild(xmlNode[СommisionType_TagName]);
				}
			}
			#endregion private methods

			#region public methods
			/// <summary>
			/// Reports whether the fields agree with the XML for the settings from ID to
			/// ContractNumberLabel. A missing child or value attribute makes the result false even
			/// when the field holds its default, and any exception, such as a number that fails to
			/// parse, also yields false rather than propagating.
			/// </summary>
			public bool IsXmlNodeValid()
			{
				if (this.xmlNode == null)
				{
					throw new ArgumentNullException("this.xmlNode");
				}
				bool validated = true;
				
				try
				{
					// The &= inside each condition stores the existence test in validated, so the
					// comparison in the block runs only while everything so far matched and the
					// child exists.
					if (validated &= (xmlNode[ProviderID_TagName] != null &&
			    			xmlNode[ProviderID_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (ID == xmlNode[ProviderID_TagName].Attributes[Value_TagName].Value.ToString());
					}
					
					if (validated &= (xmlNode[ProviderName_TagName] != null &&
			    			xmlNode[ProviderName_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (Name == xmlNode[ProviderName_TagName].Attributes[Value_TagName].Value.ToString());
					}
					
					if (validated &= (xmlNode[HeaderImage_TagName] != null &&
			    			xmlNode[HeaderImage_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (HeaderImage == xmlNode[HeaderImage_TagName].Attributes[Value_TagName].Value.ToString());
					}
					
					if (validated &= (xmlNode[Commission_TagName] != null &&
						xmlNode[Commission_TagName].Attributes[Value_TagName] != null))
					{
						validated &= 
							(Commission == decimal.Parse(xmlNode[Commission_TagName].Attributes[Value_TagName].Value.ToString()));
					}
					
					if (validated &= (xmlNode[MinimalCommissionSum_TagName] != null &&
				    		xmlNode[MinimalCommissionSum_TagName].Attributes[Value_TagName] != null))
					{
						validated &= 
							(MinimalCommissionSum == decimal.Parse(xmlNode[MinimalCommissionSum_TagName].Attributes[Value_TagName].Value.ToString()));
					}
					
					if (validated &= (xmlNode[WatermarkSum_TagName] != null &&
				    		xmlNode[WatermarkSum_TagName].Attributes[Value_TagName] != null))
					{
						validated &= 
							(WatermarkSum == decimal.Parse(xmlNode[WatermarkSum_TagName].Attributes[Value_TagName].Value.ToString()));
					}
					
					if (validated &= (xmlNode[CommissionText_TagName] != null &&
			    			xmlNode[CommissionText_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (CommissionText == xmlNode[CommissionText_TagName].Attributes[Value_TagName].Value.ToString());
					}
					
					if (validated &= (xmlNode[ContractNumberRegex_TagName] != null &&
			    			xmlNode[ContractNumberRegex_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (ContractNumberRegex == xmlNode[ContractNumberRegex_TagName].Attributes[Value_TagName].Value.ToString());
					}
					
					if (validated &= (xmlNode[MinSum_TagName] != null &&
				    		xmlNode[MinSum_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (MinSum == decimal.Parse(xmlNode[MinSum_TagName].Attributes[Value_TagName].Value.ToString()));
					}
	                
					if (validated &= (xmlNode[PaymentDescription_TagName] != null &&
			    			xmlNode[PaymentDescription_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (PaymentDescription == xmlNode[PaymentDescription_TagName].Attributes[Value_TagName].Value.ToString());
					}
					
					if (validated &= (xmlNode[PaymentParameter1_TagName] != null &&
			    			xmlNode[PaymentParameter1_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (PaymentParameter1 == xmlNode[PaymentParameter1_TagName].Attributes[Value_TagName].Value.ToString());
					}
					
					if (validated &= (xmlNode[PaymentParameter_Desc_TagName] != null &&
			    			xmlNode[PaymentParameter_Desc_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (PaymentParameter_Desc == xmlNode[PaymentParameter_Desc_TagName].Attributes[Value_TagName].Value.ToString());
					}
					
					if (validated &= (xmlNode[CheckParameter1_TagName] != null &&
			    			xmlNode[CheckParameter1_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (CheckParameter1 == xmlNode[CheckParameter1_TagName].Attributes[Value_TagName].Value.ToString());
					}
					
					if (validated &= (xmlNode[CheckParameter2_TagName] != null &&
			    			xmlNode[CheckParameter2_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (CheckParameter2 == xmlNode[CheckParameter2_TagName].Attributes[Value_TagName].Value.ToString());
					}
					
					// The warning flag has its own rule: true needs a child with a value
					// attribute, and false needs the child or its value attribute to be absent.
					validated &= ((IsShowWarning && xmlNode[IsShowWarning_TagName] !=null && xmlNode[IsShowWarning_TagName].Attributes !=null && 
					    		xmlNode[IsShowWarning_TagName].Attributes[Value_TagName] != null) 
					    		||
					              (!IsShowWarning && (xmlNode[IsShowWarning_TagName] == null|| xmlNode[IsShowWarning_TagName].Attributes[Value_TagName] == null)));
					
					
					if (validated &= (xmlNode[OperatorWarningMessage_TagName] != null &&
			    			xmlNode[OperatorWarningMessage_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (OperatorWarningMessage == xmlNode[OperatorWarningMessage_TagName].Attributes[Value_TagName].Value.ToString());
					}
					
					if (validated &= (xmlNode[ContractNumberLeftMessage_TagName] != null &&
			    			xmlNode[ContractNumberLeftMessage_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (ContractNumberLeftMessage == xmlNode[ContractNumberLeftMessage_TagName].Attributes[Value_TagName].Value.ToString());
					}
					
					if (validated &= (xmlNode[ContractNumberRightMessage_TagName] != null &&
			    			xmlNode[ContractNumberRightMessage_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (ContractNumberRightMessage == xmlNode[ContractNumberRightMessage_TagName].Attributes[Value_TagName].Value.ToString());
					}
					
					if (validated &= (xmlNode[ContractNumberLabel_TagName] != null &&
			    			xmlNode[ContractNumberLabel_TagName].Attributes[Value_TagName] != null))
					{
						validated &= (ContractNumberLabel == xmlNode[ContractNumberLabel_TagName].Attributes[Value_TagName].Value.ToString());
					}
				}
				catch (Exception ex)
				{
					validated = false;
				}
				return validated;
			}

			/// <summary>
			/// EnsureXmlNode runs first so every child written below exists; a setting at its
			/// default has had its child removed and is skipped. The Provider element's own name
			/// attribute is set to the ID, which is also what the collection's string indexer
			/// matches.
			/// </summary>
			public void SaveXmlNode()
			{
				EnsureXmlNode();
				
				this.xmlNode.SetAttribute(Name_TagName, ID);
				if (ID != String.Empty)
					xmlNode[ProviderID_TagName].SetAttribute(Value_TagName, ID);
				if (Name != String.Empty)
					xmlNode[ProviderName_TagName].SetAttribute(Value_TagName, Name);
				if (HeaderImage != String.Empty)
					xmlNode[HeaderImage_TagName].SetAttribute(Value_TagName, HeaderImage);
				if (Commission != -1)
					xmlNode[Commission_TagName].SetAttribute(Value_TagName, Commission.ToString());
				if (MinimalCommissionSum != -1)
					xmlNode[MinimalCommissionSum_TagName].SetAttribute(Value_TagName, MinimalCommissionSum.ToString());
				if (WatermarkSum != -1)
					xmlNode[WatermarkSum_TagName].SetAttribute(Value_TagName, WatermarkSum.ToString());
				if (CommissionText != String.Empty)
					xmlNode[CommissionText_TagName].SetAttribute(Value_TagName, CommissionText);
				if (ContractNumberRegex != String.Empty)
					xmlNode[ContractNumberRegex_TagName].SetAttribute(Value_TagName, ContractNumberRegex);
				if (MinSum != -1)
					xmlNode[MinSum_TagName].SetAttribute(Value_TagName, MinSum.ToString());
				if (PaymentDescription != String.Empty)
					xmlNode[PaymentDescription_TagName].SetAttribute(Value_TagName, PaymentDescription);
				if (PaymentParameter1 != String.Empty)
					xmlNode[PaymentParameter1_TagName].SetAttribute(Value_TagName, PaymentParameter1);
				if (PaymentParameter_Desc != String.Empty)
					xmlNode[PaymentParameter_Desc_TagName].SetAttribute(Value_TagName, PaymentParameter_Desc);
				if (CheckParameter1 != String.Empty)
					xmlNode[CheckParameter1_TagName].SetAttribute(Value_TagName, CheckParameter1);
				if (CheckParameter2 != String.Empty)
					xmlNode[CheckParameter2_TagName].SetAttribute(Value_TagName, CheckParameter2);
				// Only written when true, so the stored value is always "1".
				if (IsShowWarning)
					xmlNode[IsShowWarning_TagName].SetAttribute(Value_TagName, (IsShowWarning ? 1 : 0).ToString());
				if (OperatorWarningMessage != String.Empty)
					xmlNode[OperatorWarningMessage_TagName].SetAttribute(Value_TagName, OperatorWarningMessage);
				if (ContractNumberLeftMessage != String.Empty)
					xmlNode[ContractNumberLeftMessage_TagName].SetAttribute(Value_TagName, ContractNumberLeftMessage);
				if (ContractNumberRightMessage != String.Empty)
					xmlNode[ContractNumberRightMessage_TagName].SetAttribute(Value_TagName, ContractNumberRightMessage);
				if (ContractNumberLabel != String.Empty)
					xmlNode[ContractNumberLabel_TagName].SetAttribute(Value_TagName, ContractNumberLabel);
				if (ContractNumberFormatPattern != String.Empty)
					xmlNode[ContractNumberFormatPattern_TagName].SetAttribute(Value_TagName, ContractNumberFormatPattern);
				if (ContractNumberIntervalPattern != String.Empty)
					xmlNode[ContractNumberIntervalPattern_TagName].SetAttribute(Value_TagName, ContractNumberIntervalPattern);
				if (PaymentCreateRequestHandlerName != String.Empty)
					xmlNode[PaymentCreateRequestHandlerName_TagName].SetAttribute(Value_TagName, PaymentCreateRequestHandlerName);
				if (ContractNumberMinimalLength != -1)
					xmlNode[ContractNumberMinimalLength_TagName].SetAttribute(Value_TagName, ContractNumberMinimalLength.ToString());
				if (CommisionType != 0)
					xmlNode[СommisionType_TagName].SetAttribute(Value_TagName, CommisionType.ToString());
			}
			#endregion public methods

		}// class Provider
		
		/// <summary>
		/// A list of Provider objects. Like ResourceCollection, removing a provider from the list
		/// also detaches its element, and adding a detached provider appends its element again.
		/// </summary>
		public class ProvidersCollection :IList
		{
			/// <summary>
			/// Raised with the messages add, remove, insert, changed, removed and cleared, and with
			/// "collection changed" wrapping a provider's own event.
			/// </summary>
			public event ResourceChangedEvent OnCollectionChanged;
			
			private ArrayList dataCollection = new ArrayList();
			
			private XmlNode rootXmlNode;
			/// <summary>
			/// Owning DataModel, exposed through Owner.
			/// </summary>
			private DataModel owner;
			
			public ProvidersCollection(DataModel dataModel)
			{
				this.owner = dataModel;
			}
			#region interface IList
	
			bool IList.IsReadOnly
			{
				get { return this.dataCollection.IsReadOnly; }
			}
			
	        /// <summary>
	        /// Replaces only the list slot, without touching XML or subscriptions, like the
	        /// resources indexer.
	        /// </summary>
	        object IList.this[int index]
	        {
	            get { return dataCollection[index]; }
	            set 
	            { 
	            	this.dataCollection[index] = value;
	            	if( OnCollectionChanged != null )
					{
						OnCollectionChanged(new ResourceChangedEventArgs(this, "changed", value));
					}
	            }
	        }
	
			/// <summary>
			/// Provider.Remove detaches the element and calls back into Remove, which raises
			/// "remove" and drops the list entry; this method then raises "removed" as well, so one
			/// removal produces two events.
			/// </summary>
			void IList.RemoveAt(int index)
			{
				Provider provider = dataCollection[index] as Provider;
				provider.Remove();
				if( OnCollectionChanged != null )
				{
					OnCollectionChanged(new ResourceChangedEventArgs(this, "removed", provider));
				}
			}
	
			void IList.Insert(int index, object value)
			{
				if(value is Provider)
				{
					Insert (index, value as Provider);
				}
			}
	
			void IList.Remove(object value)
			{
				if(value is Provider)
				{
					Remove(value as Provider);
				}
			}
	
	        bool IList.Contains(object value)
	        {
	        	return (value is Provider && Contains(value as Provider));
	        }
	
			/// <summary>
			/// Removes one item at a time through Remove, detaching every element, then raises
			/// "cleared".
			/// </summary>
			void IList.Clear()
			{
				while (this.dataCollection.Count > 0)
				{
					Remove(dataCollection[0] as Provider);
				}
				this.dataCollection.Clear();
				if( OnCollectionChanged != null )
				{
					OnCollectionChanged(new ResourceChangedEventArgs(this, "cleared", this));
				}
			}
	
			int IList.IndexOf(object value)
			{
				if( value is Provider )
				{
					return IndexOf( value as Provider);
				}
				return -1;
			}
			
			int IList.Add(object value)
			{
				if (value is Provider)
				{
					return Add(value as Provider);
				}
				return -1;
			}
			#endregion interface IList
			
			#region ICollection interface
			
	        public bool	IsFixedSize
			{
	            get { return dataCollection.IsFixedSize; }
			}
	
	        public bool	IsSynchronized
			{
	            get { return dataCollection.IsSynchronized; }
			}
			
	        public int		Count
	        {
	            get { return dataCollection.Count; }
	        }
	
	        public void CopyTo(Array array, int index)
	        {
	            dataCollection.CopyTo(array, index);
	        }
	
	        public object SyncRoot
	        {
	            get { return dataCollection.SyncRoot; }
	        }
			
			#endregion ICollection interface
			
			#region IEnumerable interface
			public IEnumerator GetEnumerator()
			{
				return dataCollection.GetEnumerator();
			}
			
			#endregion IEnumerable interface
				
			#region public properties
	
			public XmlNode RootXmlNode
			{
				get {return rootXmlNode;}
			}
			
			#endregion public properties
	
			#region private methods
			
			private void OnCollectionItemChanged( ResourceChangedEventArgs args )
			{
				if( OnCollectionChanged != null )
				{
					OnCollectionChanged(new ResourceChangedEventArgs(this, "collection changed", args));
				}
			}
			#endregion private methods

			#region public properties
			
			public DataModel Owner
			{
				get {return owner;}
			}
			public Provider this[int index]
	        {
	            get { return dataCollection[index] as Provider; }
	        }
			
	        /// <summary>
	        /// Looks providers up by ID and returns the first match or null, while Contains(string)
	        /// and RemoveByName match by Name.
	        /// </summary>
	        public Provider this[string name]
	        {
	            get { 
	            		foreach(Provider item in dataCollection)
	            		{
	            			if (item.ID == name)
	            				return item;
	            		}
	            		return null;
	            	 }
	        }

			#endregion public properties

			#region public methods
			/// <summary>
			/// Null throws. The element is appended to RootXmlNode only when it is detached, so a
			/// provider made by the constructor, already appended, is not moved. The event is
			/// raised after the list entry exists, and no duplicate check is made.
			/// </summary>
			public int Add (Provider provider)
			{
				if (provider == null)
				{
					throw new ArgumentNullException("provider");
				}
				provider.OnResourceChanged += new ResourceChangedEvent(this.OnCollectionItemChanged);
				if (provider.xmlNode.ParentNode == null)
					rootXmlNode.AppendChild(provider.xmlNode);
				int result = dataCollection.Add(provider);
				if( OnCollectionChanged != null )
				{
					OnCollectionChanged(new ResourceChangedEventArgs(this, "add", provider));
				}
				return result;
			}
			
			/// <summary>
			/// Reports the removal before doing it. A provider not in the list is still detached
			/// and reported, since ArrayList.Remove ignores missing items.
			/// </summary>
			public void Remove(Provider provider)
			{
				if (provider == null)
				{
					throw new ArgumentNullException("provider");
				}
				if( OnCollectionChanged != null )
				{
					OnCollectionChanged(new ResourceChangedEventArgs(this, "remove", provider));
				}
				if (provider.xmlNode.ParentNode != null)
					provider.xmlNode.ParentNode.RemoveChild(provider.xmlNode);
				dataCollection.Remove(provider);
			}
			
			public bool Contains(Provider provider)
			{
				return dataCollection.Contains(provider);
			}
			
			public bool Contains(string name)
			{
                foreach (Provider item in dataCollection)
                    if (item.Name == name) 
                        return true;
				return false;
			}
			
			public int IndexOf(Provider provider)
			{
				return dataCollection.IndexOf(provider);
			}
        
			/// <summary>
			/// Inserts into the list only; the element stays wherever it already is, so list order
			/// and XML order can differ after an insert.
			/// </summary>
			public void Insert(int index, Provider provider)
			{
				if (provider == null)
				{
					throw new ArgumentNullException("provider");
				}
				provider.OnResourceChanged += new ResourceChangedEvent(this.OnCollectionItemChanged);
				dataCollection.Insert(index, provider);
				if( OnCollectionChanged != null )
					{
					OnCollectionChanged(new ResourceChangedEventArgs(this, "insert", provider));
				}
			}
			/// <summary>
			/// Iterates over a copy from ToArray because Remove changes the list; every provider
			/// with that Name is removed.
			/// </summary>
			public void RemoveByName(string name)
			{
                foreach (Provider item in dataCollection.ToArray())
                    if (item.Name == name) 
                        Remove(item);
			}
			
			/// <summary>
			/// Candidate names start at "Provider_0" and pass through Utils.MakeUniqueName while
			/// Contains finds a provider with that Name. The new provider has an empty ID, so its
			/// providerName child is the only one EnsureXmlNode creates.
			/// </summary>
			public Provider AddNewUniqueItem()
			{
				string tagName = typeof(Provider).Name;
				string providerName = tagName + "_0";
				while (Contains(providerName))
					providerName = Utils.MakeUniqueName(providerName);
				Provider provider = new Provider(this , providerName);
				this.Add( provider );
				return provider;
			}
			
			/// <summary>
			/// Every element child of the given node is read as a provider; a null node leaves the
			/// collection empty with no root.
			/// </summary>
			public void LoadFromXmlNode(XmlNode xmlNode)
			{
				rootXmlNode =  xmlNode;
				if( rootXmlNode != null)
					LoadFromXmlNodeList(rootXmlNode.ChildNodes);
			}
			
			/// <summary>
			/// Any element, whatever its tag, is wrapped as a Provider. A provider whose settings
			/// fail to parse is reported in a message box and skipped, and its remaining siblings
			/// still load.
			/// </summary>
			private void LoadFromXmlNodeList(XmlNodeList xmlNode)
			{
				foreach ( XmlNode childNode in xmlNode)
				{
					if( childNode.NodeType == XmlNodeType.Element )
					{
						try
						{
							Provider provider = new Provider(this, childNode as XmlElement);
							Add(provider);
						}
						catch (Exception e)
						{
							MessageBox.Show
							 (	  "Не удалось загрузить описанием провайдера: " + Environment.NewLine +
							  	  e.Message, "Ошибка загрузки описания провайдера", MessageBoxButtons.OK, MessageBoxIcon.Warning   );
						}
					}
				}
			}
			
			/// <summary>
			/// Throws when nothing was loaded. Each provider's element is brought in line with its
			/// fields before the whole document is written.
			/// </summary>
			public void Save(string fileName)
			{
				if (rootXmlNode == null)
				{
					throw new ArgumentNullException("this.rootXmlNode");
				}
				foreach (Provider provider in dataCollection)
				{
					provider.SaveXmlNode();
				}
				
				this.rootXmlNode.OwnerDocument.Save(fileName);
			}
			
			#endregion public methods
		}// ProvidersCollection
		#endregion Providers
				
		#region Menu
		/// <summary>
		/// One node of the menu tree. Its type is tied to the element tag: Screen to
		/// ScreenMenuItem, Provider to OperatorMenuItem, Group to CompositeMenuItem. Only groups
		/// have children, kept in menuItemCollection and reached through Items, and only groups
		/// accept banner, header, background and text file values.
		/// </summary>
		public class Menu
		{
			public const string MenuItem_Name = "name";
			
			private const string OperatorMenuItem_Name = "OperatorMenuItem";
			private const string CompositeMenuItem_Name = "CompositeMenuItem";
			private const string ScreenMenuItem_Name = "ScreenMenuItem";

			
			private const string NormalImage_Name = "NormalImage";
			private const string PressedImage_Name = "PressedImage";
			private const string DisabledImage_Name = "DisabledImage";
			
			// для Composite
			private const string BannerImages_Name = "bannerImages";
			private const string HeaderImages_Name = "headerImages";
			private const string BackgroundImage_Name = "backgroundImage";
			private const string TextFile_Name = "textFile";
			
			// для Screen и Composite
			private const string EntryActionName_Name = "entryActionName";
			private const string ExitActionName_Name = "exitActionName";
			private const string ID_Name = "id";
			
			public enum MenuType
			{
				Screen,
				Provider,
				Group
			}
			
			private string name;
			private string id;
			private Menu parent;
			private MenuType type;

			// для всех
			private string normalImage;
			private string pressedImage;
			private string disabledImage;
			
			// для Composite
			private string bannerImages;
			private string headerImages;
			private string backgroundImage;
			private string textFile;
			
			// для Screen и Composite
			private string entryActionName;
			private string exitActionName;
			
			/// <summary>
			/// Position cached by MenuNodeCollection when the node is added or inserted; Index
			/// returns it only for a node without a parent and otherwise asks the parent's list.
			/// </summary>
			private int index;
			/// <summary>
			/// Children of this node. MenuNodeCollection has no storage of its own and works
			/// directly on this list.
			/// </summary>
			private System.Collections.ArrayList menuItemCollection = new System.Collections.ArrayList();
			
			private MenuNodeCollection menuItems = null;
			private DataModel.Menues menues = null;
			/// <summary>
			/// Element this node reads from and writes to. Menues.Root and the node built for the
			/// document element share the same element.
			/// </summary>
			private XmlElement xmlNode = null;

			public event ResourceChangedEvent OnResourceChanged;
			
			/// <summary>
			/// Used by Menues.Root: a Group wrapping the menu document's element with no attributes
			/// read, so the first level of the tree can hang below it.
			/// </summary>
			internal Menu(DataModel.Menues menues, XmlElement xmlElement)
			{
				this.menues = menues;
				type = MenuType.Group;
				this.xmlNode = xmlElement;
			}
			
			/// <summary>
			/// Reads type and attributes from an existing element; Menues and parent stay unset
			/// until the node is added to a parent. An element with an unexpected tag throws.
			/// </summary>
			public Menu( XmlElement xmlElement )
			{
				type = this.type;
				this.xmlNode = xmlElement;
				LoadFromXmlNode();
			}

			/// <summary>
			/// Creates a detached node of the given type with no element; SetParent creates the
			/// element when the node is first added or inserted.
			/// </summary>
			public Menu(MenuType type)
			{
				this.type = type;
			}
			
			public Menu Parent
			{
				get {return parent;}
			}
			
			public MenuType Type
			{
				get {return type;}
			}
			
			/// <summary>
			/// For a child this is the live list position, so it stays correct after siblings are
			/// removed even though the cached index is not renumbered then.
			/// </summary>
			public int Index
			{
				get
				{
					if (parent == null) 
						return index;
					return parent.menuItemCollection.IndexOf(this);
				}
			}

			public string Name
			{
				get {return name;}
				set
				{
					name = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, MenuItem_Name, name));
					}
				}
			}
			
			public string NormalImage
			{
				get {return normalImage;}
				set
				{
					normalImage = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "normalImage", normalImage));
					}
				}
			}
			public string PressedImage
			{
				get {return pressedImage;}
				set
				{
					pressedImage = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "pressedImage", pressedImage));
					}
				}
			}
			public string DisabledImage
			{
				get {return disabledImage;}
				set
				{
					disabledImage = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, "disabledImage", disabledImage));
					}
				}
			}
	
			/// <summary>
			/// Group-only: reading or writing it on a Screen or Provider node throws
			/// ArgumentException, as for the other three group properties.
			/// </summary>
			public string BannerImages
			{
				get {
					if (this.Type != MenuType.Group)
					{
						throw new ArgumentException("Данное меню не я вляется группой.");
					}
					return bannerImages;
				}
				set
				{
					if (this.Type != MenuType.Group)
					{
						throw new ArgumentException("Данное меню не я вляется группой.");
					}
					bannerImages = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, BannerImages_Name, bannerImages));
					}
				}
			}
			
			public string HeaderImages
			{
				get {
					if (this.Type != MenuType.Group)
					{
						throw new ArgumentException("Данное меню не я вляется группой.");
					}
					return headerImages;
				}
				set
				{
					if (this.Type != MenuType.Group)
					{
						throw new ArgumentException("Данное меню не я вляется группой.");
					}
					headerImages = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, HeaderImages_Name, headerImages));
					}
				}
			}
			
			public string BackgroundImage
			{
				get {
					if (this.Type != MenuType.Group)
					{
						throw new ArgumentException("Данное меню не я вляется группой.");
					}
					return backgroundImage;
				}
				set
				{
					if (this.Type != MenuType.Group)
					{
						throw new ArgumentException("Данное меню не я вляется группой.");
					}
					backgroundImage = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, BackgroundImage_Name, backgroundImage));
					}
				}
			}
			
			public string TextFile
			{
				get {
					if (this.Type != MenuType.Group)
					{
						throw new ArgumentException("Данное меню не я вляется группой.");
					}
					return textFile;
				}
				set
				{
					if (this.Type != MenuType.Group)
					{
						throw new ArgumentException("Данное меню не я вляется группой.");
					}
					textFile = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, TextFile_Name, textFile));
					}
				}
			}
			
			public string ID
			{
				get {return id;}
				set
				{
					id = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, ID_Name, id));
					}
				}
			}
			
			public string EntryActionName
			{
				get {return entryActionName;}
				set
				{
					entryActionName = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, EntryActionName_Name, entryActionName));
					}
				}
			}
			
			public string ExitActionName
			{
				get {return exitActionName;}
				set
				{
					exitActionName = value;
					if( OnResourceChanged != null )
					{
						OnResourceChanged(new ResourceChangedEventArgs(this, ExitActionName_Name, exitActionName));
					}
				}
			}
			public Menues Menues
			{
				get {return menues;}
			}
			
			/// <summary>
			/// Non-group nodes have no children and return null; a group creates its collection
			/// view on first access.
			/// </summary>
			public MenuNodeCollection Items
			{
				get
				{ 
					if (Type != MenuType.Group)
					{
						return null;
					}
					if (this.menuItems == null)
					{
						this.menuItems = new MenuNodeCollection(this);
					}
					return this.menuItems;
				}
			}

			/// <summary>
			/// True for the tree root itself and for nodes directly below Menues.Root.
			/// </summary>
			public bool		  IsRoot
			{
				get {return (parent == null ||  parent == menues.Root);}
			}

			/// <summary>
			/// Removes the whole subtree. Each child's parent is cleared before its own Remove
			/// runs, so the child does not take itself out of this list while it is being
			/// enumerated, and its element stays inside this node's element, which leaves the
			/// document with it. This node's element is detached only when it has a parent; then
			/// the list entry and the links to parent and Menues are cleared before "removed" is
			/// raised.
			/// </summary>
			public void Remove()
			{
				if(menuItems != null)
				{
					foreach (Menu item in this.menuItems)
					{
						item.parent = null;
						item.Remove();
					}
				}
				// если у меню есть родитель то удалить этот XMLNode
				if ( parent != null && xmlNode != null && xmlNode.ParentNode != null )
				{
					// удаление
					xmlNode.ParentNode.RemoveChild( xmlNode );
				}
				if( parent != null )
				{
					parent.menuItemCollection.Remove(this);
					parent = null;
					menues = null;
				}
				if( OnResourceChanged != null )
				{
					OnResourceChanged(new ResourceChangedEventArgs(this, "removed", this));
				}
			}
			/// <summary>
			/// Reached through MenuNodeCollection.Clear. Because each child's parent is cleared
			/// before child.Remove, that call no longer detaches the element, so it is detached
			/// here first; the list is then emptied in one step.
			/// </summary>
			private void Clear()
			{
				if(menuItems != null)
				{
					foreach (Menu item in menuItems)
					{
						if (item.xmlNode != null && item.xmlNode.ParentNode != null)
						{
							item.xmlNode.ParentNode.RemoveChild(item.xmlNode);
						}
						item.parent = null;
						item.Remove();
					}
				}
				this.menuItemCollection.Clear();
				if( OnResourceChanged != null )
				{
					OnResourceChanged(new ResourceChangedEventArgs(this, "cleared", this));
				}
			}
			
			/// <summary>
			/// Subscribed by the parent collection to each child, so a change anywhere in the tree
			/// climbs parent by parent, wrapped at each level, up to Menues and then DataModel.
			/// </summary>
			public void OnItemChanged(ResourceChangedEventArgs args)
			{
				if( OnResourceChanged != null )
				{
					OnResourceChanged(new ResourceChangedEventArgs(this, "changed", args));
				}
			}

			/// <summary>
			/// Takes the Menues of the new parent. A node built only from a type gets its element
			/// here; a node that already has one keeps it, and MenuNodeCollection moves it if
			/// needed.
			/// </summary>
			private void SetParent( Menu parentMenu )
			{
				this.parent = parentMenu;
				menues = parentMenu.Menues;
				if( this.xmlNode == null )
				{
					CreateTypedXmlNode();
				}
			}
			
			/// <summary>
			/// Creates the element for the current type and appends it as the last child of the
			/// parent's element; Insert moves it afterwards when another position is wanted. The
			/// parent must already have an element.
			/// </summary>
			private void CreateTypedXmlNode()
			{
				// Получаем корневой XMLElement
				XmlElement parentXmlNode = Parent.xmlNode;
				XmlElement node;
				switch (type)
				{
					case MenuType.Screen:
						node = parentXmlNode.OwnerDocument.CreateElement(ScreenMenuItem_Name);
						break;
					case MenuType.Provider:
						node = parentXmlNode.OwnerDocument.CreateElement(OperatorMenuItem_Name);
						break;
					case MenuType.Group:
						node = parentXmlNode.OwnerDocument.CreateElement(CompositeMenuItem_Name);
						break;
					default:
						throw new ArgumentException("Не ожиданные тип ресурса: " + this.type.ToString());
				}
				
				if(this.xmlNode != null)
				{
					// Вытаскиваем старый узел из дерева
					this.xmlNode.ParentNode.RemoveChild(this.xmlNode);
					this.xmlNode = null;
				}
				// Включаем новую ноду вместо старой
				 parentXmlNode.AppendChild(node);
				this.xmlNode = node;
			}
			
			/// <summary>
			/// The tag decides the type before any attribute is read, because the group-only
			/// setters used by LoadCompositeMenuItem throw unless the type is already Group.
			/// </summary>
			private void LoadFromXmlNode()
			{
				if (xmlNode == null)
				{
					throw new ArgumentNullException("this.xmlNode");
				}
				if( xmlNode.NodeType != XmlNodeType.Element )
					throw new ArgumentException("Unexpected node type: " + xmlNode.NodeType.ToString());
				
				switch (xmlNode.Name)
				{
					case OperatorMenuItem_Name:
						type = MenuType.Provider;
						break;
					case CompositeMenuItem_Name:
						type = MenuType.Group;
						break;
					case ScreenMenuItem_Name:
						type = MenuType.Screen;
						break;
					default:
						throw new ArgumentException("Unexpected node name: " + xmlNode.Name );
				}

				LoadMenuItem();

				switch(type)
				{
					case MenuType.Group:
						LoadCompositeMenuItem();
						break;
					case MenuType.Screen:
						LoadScreenMenuItem();
						break;
				}
			}
			
			/// <summary>
			/// Reads the attributes every node type may have; missing attributes leave the fields
			/// null. The setters raise events, but nothing is subscribed yet while the node is
			/// being built.
			/// </summary>
			private void LoadMenuItem()
			{
				if( xmlNode.Attributes != null )
				{
					if( xmlNode.Attributes[MenuItem_Name] != null )
					{
						Name = xmlNode.Attributes[MenuItem_Name].Value.ToString();
					}
					if( xmlNode.Attributes[NormalImage_Name] != null )
					{
						NormalImage = xmlNode.Attributes[NormalImage_Name].Value.ToString();
					}
					if( xmlNode.Attributes[PressedImage_Name] != null )
					{
						PressedImage = xmlNode.Attributes[PressedImage_Name].Value.ToString();
					}
					if( xmlNode.Attributes[DisabledImage_Name] != null )
					{
						DisabledImage = xmlNode.Attributes[DisabledImage_Name].Value.ToString();
					}
					if( xmlNode.Attributes[ID_Name] != null )
					{
						ID = xmlNode.Attributes[ID_Name].Value.ToString();
					}
					if( xmlNode.Attributes[EntryActionName_Name] != null )
					{
						EntryActionName = xmlNode.Attributes[EntryActionName_Name].Value.ToString();
					}
					if( xmlNode.Attributes[ExitActionName_Name] != null )
					{
						ExitActionName = xmlNode.Attributes[ExitActionName_Name].Value.ToString();
					}
				}
			}
			
			private void LoadScreenMenuItem()
			{
			}
			
			private void LoadCompositeMenuItem()
			{
				if( xmlNode.Attributes != null )
				{
					if( xmlNode.Attributes[BannerImages_Name] != null )
					{
						BannerImages = xmlNode.Attributes[BannerImages_Name].Value.ToString();
					}
					if( xmlNode.Attributes[HeaderImages_Name] != null )
					{
						HeaderImages = xmlNode.Attributes[HeaderImages_Name].Value.ToString();
					}
					if( xmlNode.Attributes[BackgroundImage_Name] != null )
					{
						BackgroundImage = xmlNode.Attributes[BackgroundImage_Name].Value.ToString();
					}
					if( xmlNode.Attributes[TextFile_Name] != null )
					{
						TextFile = xmlNode.Attributes[TextFile_Name].Value.ToString();
					}
				}
			}
			
			/// <summary>
			/// Writes the fields back as attributes of this node's element; a group also writes its
			/// four extra attributes and recurses into its children. An exception is shown in a
			/// message box and stops the rest of this node's writing, including any remaining
			/// children, without reaching the caller.
			/// </summary>
			public void SaveXmlNode()
			{
				try
				{
					this.xmlNode.SetAttribute(MenuItem_Name, this.name);
					this.xmlNode.SetAttribute(ID_Name, this.id);
					this.xmlNode.SetAttribute(NormalImage_Name, this.normalImage);
					this.xmlNode.SetAttribute(PressedImage_Name, this.pressedImage);
					this.xmlNode.SetAttribute(DisabledImage_Name, this.disabledImage);
					this.xmlNode.SetAttribute(EntryActionName_Name, this.entryActionName);
					this.xmlNode.SetAttribute(ExitActionName_Name, this.exitActionName);
					
					MenuType menuType = this.Type;
					switch(menuType)
					{
							
						case MenuType.Group:
							this.xmlNode.SetAttribute(BannerImages_Name, this.BannerImages);
							this.xmlNode.SetAttribute(HeaderImages_Name, this.HeaderImages);
							this.xmlNode.SetAttribute(BackgroundImage_Name, this.BackgroundImage);
							this.xmlNode.SetAttribute(TextFile_Name, this.TextFile);
							if (this.menuItems != null)
							{
								foreach( Menu child in this.menuItems)
									child.SaveXmlNode();
							}
						break;
					}
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message, "Exception");
				}
			}
			
			#region MenuNodeCollection class
			/// <summary>
			/// IList view over the owning Menu's child list. Add and Insert link the child to the
			/// owner, place its element under the owner's element and route its change events to
			/// the owner; removal goes through Menu.Remove.
			/// </summary>
			public class MenuNodeCollection :IList
			{
				#region interface IList
				
				#region IList implementation
				
				public bool		IsReadOnly
				{
					get
					{
						return this.owner.menuItemCollection.IsReadOnly;
					}
				}

				/// <summary>
				/// The untyped accessors check the type and forward to the typed indexer, so the
				/// same subscription rules apply.
				/// </summary>
				object IList.this[int index]
				{
					get
					{
						return owner.menuItemCollection[index];
					}

					set
					{
						if (!(value is Menu))
							throw new ArgumentException("Unexpected type '" + 
							                            value.GetType().ToString() + "' of value");
						this[index] = value as Menu;
					}
				}
				/// <summary>
				/// Menu.Remove takes the child out of the owner's list and its element out of the
				/// document, together with the child's own children.
				/// </summary>
				public void		RemoveAt(int index)
				{
					// Then remove the node
					this[index].Remove();
				}
				
				public void		Clear()
				{
					owner.Clear();
				}
				#endregion IList implementation

				#region ICollection implementation
				
				public bool		IsFixedSize
				{
					get
					{
						return this.owner.menuItemCollection.IsFixedSize;
					}
				}
				int				System.Collections.IList.Add(object value)
				{
					if (value == null)
					{
						throw new ArgumentNullException("value");
					}
					if (!(value is Menu))
						throw new ArgumentException("Unexpected type '" + 
						                            value.GetType().ToString() + "' of value");

					return Add((Menu)value);
				}
				
				bool			IList.Contains(object value)
				{
					return value is Menu && 
						Contains((Menu)value);
				}

				int				IList.IndexOf(object value)
				{
					if (value is Menu)
						return IndexOf((Menu) value);
					
					return -1;
				}

				void			IList.Insert(int index, object value)
				{
					if (!(value is Menu))
						throw new ArgumentException("value");
					
					// Добавляем в указанный интекс
					Insert(index, (Menu) value);
				}
				
				void			IList.Remove(object value)
				{
					if (value is Menu)
						Remove((Menu) value);
				}
				
				
				#endregion IList implementation

				#region ICollection implementation
				
				#region ICollection implementation
				public bool		IsSynchronized
				{
					get
					{
						return owner.menuItemCollection.IsSynchronized;
					}
				}
				
				public int		Count
				{
					get
					{
						return owner.menuItemCollection.Count;
					}
				}

				public void		CopyTo(Array array, int index)
				{
					owner.menuItemCollection.CopyTo(array, index);
				}
				
				public object	SyncRoot
				{
					get
					{
						return owner.menuItemCollection.SyncRoot;
					}
				}
				#endregion ICollection implementation

				#region IEnumerable methods
				public System.Collections.IEnumerator GetEnumerator()
				{
					return owner.menuItemCollection.GetEnumerator();
				}
				#endregion IEnumerable methods

				#endregion ICollection implementation
				
				#endregion interface IList

				#region private fields

				private Menu owner;

				#endregion private fields

				
				#region internal constructors

				internal MenuNodeCollection(Menu owner)
				{
					this.owner = owner;
				}
				
				#endregion internal constructors
				
				#region public properties
				
				/// <summary>
				/// Replacing a slot clears every existing handler of the new item, subscribes the
				/// owner to it and reports "changed". The new item's parent, index and element are
				/// not updated, and the replaced item is left as it was.
				/// </summary>
				public virtual Menu this[int index]
				{
					get
					{
						return owner.menuItemCollection[index] as Menu;
					}
					
					set
					{
						owner.menuItemCollection[index] = value;
						value.OnResourceChanged = null;
						value.OnResourceChanged += new ResourceChangedEvent(this.owner.OnItemChanged);
						if( owner.OnResourceChanged != null )
						{
							owner.OnResourceChanged(new ResourceChangedEventArgs(owner, "changed", value));
						}
					}
				}
				
				#endregion public properties

				#region public methods

				/// <summary>
				/// Adds in array order through Add; a null array throws, and a null entry throws
				/// from Add after the earlier entries were already added.
				/// </summary>
				public virtual void	AddRange(Menu[] nodes)
				{
					if (nodes == null)
					{
						throw new ArgumentNullException("nodes");
					}
					
					foreach (Menu node in nodes)
					{
						this.Add(node);
					}
				}

				public bool		Contains(Menu node)
				{
					return owner.menuItemCollection.Contains(node);
				}
				public bool		Contains(string nodeName)
				{
	                foreach (Menu menu in owner.menuItemCollection)
	                    if (menu.Name == nodeName) 
	                        return true;
					return false;
				}				
				public int			IndexOf(Menu node)
				{
					return owner.menuItemCollection.IndexOf(node);
				}
				
				/// <summary>
				/// The index is clamped into range, e.g. -3 becomes 0 and 9 in a list of 4 becomes
				/// 4. After inserting, every child's cached index is renumbered, the node is linked
				/// to the owner, and the two Debug checks confirm the parent link and that the
				/// cached and live index agree with the requested one.
				/// </summary>
				public virtual void	Insert(int index, Menu node)
				{
					if (node == null)
					{
						throw new ArgumentNullException("node");
					}
					
					// Override to ensure that we're within proper bounds
					index = Math.Max(index, 0);
					index = Math.Min(index, owner.menuItemCollection.Count);
					
					// Вставляем ноду в коллекцию
					owner.menuItemCollection.Insert(index, node);

					// Обновляем индексы
					foreach( Menu item in owner.menuItemCollection )
					{
						item.index = owner.menuItemCollection.IndexOf(item);	
					}
					
					// Добавляем ноду в данную коллекцию
					node.SetParent(owner);
					
					if (node.parent != owner)
					{
						throw new ArgumentNullException("Debug: Parent");
					}
					if (node.index != node.Index || index != node.Index)
					{
						throw new ArgumentNullException("Debug: Index");
					}
						
					// Добавить в XML узел, если есть корень
					if (node.parent != null && node.parent != node.menues.Root)
					{
						// The element must end up right before the element of the node that now
						// follows in the list, or last when there is none, since InsertBefore with
						// null appends. Example: inserting at 1 into [A, B, C] places the element
						// before B's.
						XmlNode nextXmlNode = node.index + 1 < owner.menuItemCollection.Count ? owner.Items[node.index + 1].xmlNode : null;
						if (node.xmlNode.ParentNode != node.parent.xmlNode || node.xmlNode.NextSibling != nextXmlNode)
						{
							if (node.xmlNode.ParentNode != null)
							{
								node.xmlNode.ParentNode.RemoveChild(node.xmlNode);
							}
							if (node.index == 0)
							{
								// For the first position the element goes before the owner's first
								// child node, which may be whitespace or a comment, so it becomes
								// the first node inside the owner's element.
								owner.xmlNode.InsertBefore(node.xmlNode, owner.xmlNode.FirstChild);
							}
							else
							{
								owner.xmlNode.InsertBefore(node.xmlNode, nextXmlNode);
							}
						}
					}
					// Clearing the event drops every earlier handler, including any subscriber
					// outside the tree, so a node moved from another parent reports only to its
					// new owner.
					node.OnResourceChanged = null; 
					node.OnResourceChanged += new ResourceChangedEvent(this.owner.OnItemChanged);
					if( owner.OnResourceChanged != null )
					{
						owner.OnResourceChanged(new ResourceChangedEventArgs(owner, "insert", node));
					}
				}
				
				/// <summary>
				/// Appends to the list and stores the position as the cached index, then links the
				/// node. Its element is moved under the owner's element only when it sits
				/// elsewhere; children of Menues.Root are left in place. Unlike Insert, "added" is
				/// raised before the node's handlers are reset and resubscribed.
				/// </summary>
				public virtual int		Add(Menu node)
				{
					if (node == null)
					{
						throw new ArgumentNullException("node");
					}
					
					// Добавляем ноду в коллекцию
					node.index = owner.menuItemCollection.Add(node);
					
					// Добавляем ноду в данную коллекцию
					node.SetParent(owner);

					// Добавить в XML узел, если есть корень
					if (node.parent != owner)
					{
						throw new ArgumentNullException("Debug: Parent");
					}
					if (node.index != node.Index)
					{
						throw new ArgumentNullException("Debug: Index");
					}
					if (node.parent != null && node.parent != owner.menues.Root)
					{
						if (node.xmlNode.ParentNode != node.parent.xmlNode)
						{
							if ( node.xmlNode.ParentNode != null )
							{
								node.xmlNode.ParentNode.RemoveChild( node.xmlNode );
							}
							owner.xmlNode.AppendChild( node.xmlNode );
						}
					}
					

					if( owner.OnResourceChanged != null )
					{
						owner.OnResourceChanged(new ResourceChangedEventArgs(owner, "added", node));
					}
					node.OnResourceChanged = null;
					node.OnResourceChanged += new ResourceChangedEvent(this.owner.OnItemChanged);
					return node.index;
				}
				
				/// <summary>
				/// Removes the node from whatever parent it has, even when that is not this
				/// collection's owner.
				/// </summary>
				public void	Remove(Menu node)
				{
					node.Remove();
				}
				
				#endregion public methods
			} // class MenuNodeCollection
			#endregion MenuNodeCollection class
		}// class Menu
		#endregion Menu
		#region Menues
		/// <summary>
		/// Holds the tree of the menu document. Root is a Group wrapping the document element; its
		/// only child is a node built from that same element, and the file's menu items hang below
		/// that node.
		/// </summary>
		public class Menues
		{
			
			private Menu  root;
			private XmlNode rootXmlNode;
			private DataModel owner;
			
			public event ResourceChangedEvent OnCollectionChanged;
			
			/// <summary>
			/// Created on first access over the current rootXmlNode, so it must not be read before
			/// LoadFromXmlNode sets the node. Its events are forwarded through OnCollectionChanged.
			/// </summary>
			public Menu Root
			{
				get
				{
					if( root == null )
					{
						root = new Menu(this, rootXmlNode as XmlElement);
						root.OnResourceChanged += new ResourceChangedEvent(OnResourceChanged);
					}
					return root;
				}
			}
			
			public DataModel Owner
			{
				get {return owner;}
			}
			
			public Menues(DataModel dataModel)
			{
				this.owner = dataModel;
			}
			
			private void OnResourceChanged( ResourceChangedEventArgs args )
			{
				if( OnCollectionChanged != null )
				{
					OnCollectionChanged(new ResourceChangedEventArgs(this, "changed", args));
				}
			}
			
			/// <summary>
			/// Sets the root node and then loads starting with the document element itself, which
			/// becomes the single child of Root; a document element whose tag is not one of the
			/// three menu item tags makes that step fail and leaves the tree empty.
			/// </summary>
			public void LoadFromXmlNode(XmlNode xmlNode)
			{
				if( xmlNode == null )
					throw new ArgumentNullException("xmlNode");
				rootXmlNode = xmlNode;
				LoadFromXmlNodeRecursive(rootXmlNode, Root);
			}
			
			/// <summary>
			/// Non-element nodes are skipped. Each element becomes a Menu added to the given parent
			/// before its own element children are loaded beneath it. An element that fails, for
			/// instance with an unknown tag, is reported in a message box and skipped with its
			/// subtree; since each child's failure is caught in its own call, its siblings still
			/// load.
			/// </summary>
			private void LoadFromXmlNodeRecursive(XmlNode xmlNode, Menu elementRoot)
			{
				if( xmlNode == null )
					throw new ArgumentNullException("xmlNode");
				if (xmlNode.NodeType != XmlNodeType.Element)
				{
					return;
				}
				if( elementRoot == null )
					throw new ArgumentNullException("elementRoot");
				
				try
				{
					Menu child = new Menu(xmlNode as XmlElement);
					elementRoot.Items.Add(child);
				
					foreach( XmlNode curItem in xmlNode.ChildNodes )
					{
						if( curItem.NodeType == XmlNodeType.Element )
							LoadFromXmlNodeRecursive(curItem, child);
					}
				}
				catch (Exception e)
				{
					MessageBox.Show
					 (	  "Не удалось загрузить элемент меню: " + Environment.NewLine +
					  	  e.Message, "Ошибка загрузки элемента меню", MessageBoxButtons.OK, MessageBoxIcon.Warning   );
				}
			}
			
			/// <summary>
			/// When the tree was built, each node under Root writes its attributes and those of its
			/// subtree, then the whole document is saved. If the tree was never built, the document
			/// is saved as it stands.
			/// </summary>
			public void Save(string fileName)
			{
				if (root != null)
				{
					foreach( Menu node in Root.Items )
					{
						node.SaveXmlNode();
					}
				}
				
				if( rootXmlNode != null )
				{
					rootXmlNode.OwnerDocument.Save(fileName);
				}
			}
		}
		#endregion Menues
	}
}
