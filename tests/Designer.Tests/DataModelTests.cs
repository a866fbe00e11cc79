/*
 * Tests the interface designer's DataModel on temporary copies of the front end's files. Each test
 * opens a model from disk, changes it directly or through editor commands run by the test's
 * CommandProcessor, then saves and either reopens the model or reads the written XML itself. xUnit
 * builds a new instance for each test, so each test gets its own folder (filled by the
 * constructor, deleted by Dispose) and an undo history that starts empty.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using SydeVia.InterfaceDesigner;
using SydeVia.InterfaceDesigner.ProviderEditor;
using SydeVia.InterfaceDesigner.ResourceEditor;
using Xunit;

namespace Designer.Tests
{
    /// <summary>
    /// The designer's model on a copy of the front end's shipped interface (its config, interface,
    /// menu and providers files), opened as the designer opens it: the interface named by the
    /// config, relative to the config's folder.
    /// </summary>
    public class DataModelTests : IDisposable
    {
        /// <summary>
        /// A GUID name gives each test instance its own folder, so a test that saves or edits files
        /// cannot affect another.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "designer-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Commands go through this processor so that the undo and redo checks see exactly the
        /// steps the test ran.
        /// </summary>
        private readonly CommandProcessor processor = new CommandProcessor();

        public DataModelTests()
        {
            // The shipped files are read from the test output folder, under the same relative
            // names they get in the copy.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // File.Copy does not create folders, so "Interface" must exist before menu.xml and
            // providers.xml are copied into it.
            Directory.CreateDirectory(Path.Combine(folder, "Interface"));
            foreach (string file in new string[] { "PinicolaGui.exe.config", "Interface.xml", "Interface/menu.xml", "Interface/providers.xml" })
                File.Copy(Path.Combine(bin, file), Path.Combine(folder, file));
        }

        public void Dispose()
        {
            // The delete is recursive, so it also removes any file a test's Save wrote.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Each call builds a new model from the files on disk, so a second Open sees only what an
        /// earlier Save wrote. BaseURI is set before Load because the config names the interface
        /// relative to the config's folder.
        /// </summary>
        private DataModel Open()
        {
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(folder, "PinicolaGui.exe.config"));
            DataModel model = new DataModel();
            model.BaseURI = folder;
            model.Load(config.DocumentElement.SelectSingleNode("//Pinicola/InterfaceFilename").InnerText);
            Assert.True(model.IsLoaded);
            return model;
        }

        /// <summary>
        /// Reads a file with plain XmlDocument, so the written output is checked without going
        /// through DataModel.
        /// </summary>
        private static XmlElement Load(string file)
        {
            XmlDocument document = new XmlDocument();
            document.Load(file);
            return document.DocumentElement;
        }

        /// <summary>
        /// Searches the child controls depth first and returns the first ListView, or null if there
        /// is none. The views' own list controls are what the commands expect.
        /// </summary>
        private static ListView ListOf(Control control)
        {
            foreach (Control child in control.Controls)
            {
                ListView found = child as ListView ?? ListOf(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void SaveWritesTheInterfaceProvidersAndMenuFilesThatLoadReadsBack()
        {
            DataModel model = Open();
            // The shipped interface has five resources; the edits below touch the third resource,
            // provider "2" and the first item of the first menu group.
            Assert.Equal(5, model.Resources.Count);
            model.Resources[2].Path = "Interface/Images/banner2.png";
            model.providersCollection["2"].Name = "Home internet";
            DataModel.Menu group = model.menues.Root.Items[0];
            group.Items[0].Name = "Mobile phone";
            model.Save(model.ModelBaseUri);
            Assert.False(model.IsModified);

            DataModel reopened = Open();
            Assert.Equal("Interface/Images/banner2.png", reopened.Resources[2].Path);
            Assert.Equal("Home internet", reopened.providersCollection["2"].Name);
            Assert.Equal("Mobile phone", reopened.menues.Root.Items[0].Items[0].Name);
            // The rest of the interface stays, and the front end's menu script finds the new name.
            Assert.NotNull(Load(Path.Combine(folder, "Interface.xml")).SelectSingleNode("Screen[@name='menu']"));
            // The renamed menu item keeps the id it already had in menu.xml.
            Assert.Equal("1", ((XmlElement)Load(Path.Combine(folder, "Interface/menu.xml"))
                .SelectSingleNode("OperatorMenuItem[@name='Mobile phone']")).GetAttribute("id"));
        }

        [Fact]
        public void ResourceCommandsChangeTheInterfaceAndUndoRestoresIt()
        {
            DataModel model = Open();
            using (ResourcesView view = new ResourcesView(processor))
            {
                view.PresentModel(model);
                ListView list = ListOf(view);
                XmlNode resources = model.InterfaceDocument.DocumentElement.SelectSingleNode("Resources");

                // The added resource goes after the five shipped ones, at index 5. The undo checks
                // below show it starts as an Image named Image_0.
                processor.Process(new SydeVia.InterfaceDesigner.ResourceEditor.Commands.AddCommand(model, list));
                DataModel.Resource added = model.Resources[5];
                processor.Process(new SydeVia.InterfaceDesigner.ResourceEditor.Commands.EditNameCommand(added, "logo"));
                processor.Process(new SydeVia.InterfaceDesigner.ResourceEditor.Commands.EditTypeCommand(added, DataModel.Resource.ResourceType.Sound));
                Assert.NotNull(resources.SelectSingleNode("Sound[@name='logo']"));
                // Row 5 of the list is the resource just added, so deleting it brings the list
                // back to five rows.
                processor.Process(new SydeVia.InterfaceDesigner.ResourceEditor.Commands.DeleteCommand(model, (ResourcesView.ResourceListViewItem)list.Items[5]));
                Assert.Null(resources.SelectSingleNode("*[@name='logo']"));
                Assert.Equal(5, list.Items.Count);

                // Each Undo reverses one command, newest first: the delete, then the type, then
                // the name, then the add. After that nothing is left to undo, and Redo adds the
                // resource again.
                processor.Undo();
                Assert.NotNull(resources.SelectSingleNode("Sound[@name='logo']"));
                processor.Undo();
                Assert.NotNull(resources.SelectSingleNode("Image[@name='logo']"));
                processor.Undo();
                Assert.NotNull(resources.SelectSingleNode("Image[@name='Image_0']"));
                processor.Undo();
                Assert.Equal(5, resources.SelectNodes("*").Count);
                Assert.False(processor.CanUndo);
                processor.Redo();
                Assert.NotNull(resources.SelectSingleNode("Image[@name='Image_0']"));
            }
        }

        [Fact]
        public void AResourceAddedToAnInterfaceWithoutResourcesIsSaved()
        {
            string file = Path.Combine(folder, "Interface.xml");
            XmlDocument document = new XmlDocument();
            document.Load(file);
            // With no Resources element in the file, Save has to create one to hold the new
            // resource.
            document.DocumentElement.RemoveChild(document.DocumentElement.SelectSingleNode("Resources"));
            document.Save(file);

            DataModel model = Open();
            model.Resources.AddNewUniqueItem().Path = "Interface/Images/logo.png";
            model.Save(model.ModelBaseUri);
            Assert.Equal("Interface/Images/logo.png", Open().Resources[0].Path);
        }

        [Fact]
        public void ADeletedProviderLeavesTheFileAndItsUndoPutsItBack()
        {
            DataModel model = Open();
            string providers = Path.Combine(folder, "Interface/providers.xml");
            using (ProvidersView view = new ProvidersView(processor))
            {
                view.PresentModel(model);
                ListView list = ListOf(view);
                // The third row is provider "3", which the checks below look up by value.
                processor.Process(new SydeVia.InterfaceDesigner.ProviderEditor.Commands.DeleteCommand(model, (ProvidersView.ProviderListViewItem)list.Items[2]));
                model.Save(model.ModelBaseUri);
                Assert.Null(Load(providers).SelectSingleNode("Provider[provider/@value='3']"));
                Assert.Null(Open().providersCollection["3"]);

                processor.Undo();
                // Undo alone changes only the model; the file gets the provider back only after
                // the next Save.
                model.Save(model.ModelBaseUri);
                Assert.NotNull(Load(providers).SelectSingleNode("Provider[provider/@value='3']"));
            }
        }

        [Fact]
        public void AnInterfaceWithoutTheProvidersVariableIsRefused()
        {
            string file = Path.Combine(folder, "Interface.xml");
            XmlDocument document = new XmlDocument();
            document.Load(file);
            XmlNode variable = document.DocumentElement.SelectSingleNode("Variable[@name='providers']");
            variable.ParentNode.RemoveChild(variable);
            document.Save(file);

            // Open fails while loading, and the inner exception names the missing element's path.
            ArgumentException refused = Assert.Throws<ArgumentException>(() => Open());
            Assert.Contains("Variable[@name='providers']", refused.InnerException.Message);
        }

        [Fact]
        public void ExitClosesTheResourceEditorAfterItsOwner()
        {
            using (Form owner = new Form())
            {
                ResourcesView view = new ResourcesView(processor);
                // The view is owned by the form, so ending the application closes the view
                // together with its owner.
                owner.AddOwnedForm(view);
                owner.Show();
                view.PresentModel(Open());
                view.Show();

                // As "Файл > Выход" ends the designer: under Mono the owner is closed first.
                Application.Exit();
                // This check runs right after Exit returns, so the view must already be disposed
                // when Exit returns.
                Assert.True(view.IsDisposed);
            }
        }
    }
}
