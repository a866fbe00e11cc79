/*
 * Keeps the bill acceptor's nominals, each an id mapped to a value, in step across three stores: a
 * hashtable keyed by id, an ordered list of pairs, and the rows of a ListView that the caller
 * passes in. ReadNominals loads the Nominals element of the configuration node through AddNominal.
 * The add, remove and replace methods edit all three stores together. UpdateNominals writes the
 * pair list back into that element.
 */
using System;
using System.Reflection;
using System.Xml;
using SydeVia.Xenus.Configuration;
using SydeVia.Xenus.Wizard;
using SydeVia.Xenus.PluginInterface;


using MessageBox = System.Windows.Forms.MessageBox;
using ListView = System.Windows.Forms.ListView;
using ListViewItem = System.Windows.Forms.ListViewItem;
using Pair = System.Web.UI.Pair;


namespace SydeVia.DraroVan.XenusConfigurator
{
public class DraroVanConfigurator : Configurator
{
	public static string assemblyName = "DraroVan";

	/// <summary>
	/// Id-to-value map that ContainsNominal reads to find repeated ids.
	/// </summary>
	private System.Collections.Hashtable nominalConvertationTable = new System.Collections.Hashtable();
	/// <summary>
	/// Id and value pairs in the order they were added; UpdateNominals writes them in this order.
	/// </summary>
	private System.Collections.ArrayList supportedNominalsPairs = new System.Collections.ArrayList();
	
	public DraroVanConfigurator(
		XmlNode configurationNode)
	: base(configurationNode)
	{
       		AddOption(
			"AssemblyName", 
			"//@assembly", 
			nameToRegex(assemblyName), 
			true);

       		AddOption(
			"Nominals", 
			"Nominals", 
			".+");
	}

	public bool ContainsNominal(int nominalId)
	{
		return nominalConvertationTable.Contains(nominalId);
	}
	
	public void AddNominal(int nominalId, int nominalValue, ListView listView)
	{
		// A repeated id is refused with a message box and nothing changes, so an id is held at
		// most once in each store.
		if(ContainsNominal(nominalId))
		{
			MessageBox.Show("Повторное определение номинала '" + nominalId + "'.", "Worning", System.Windows.Forms.MessageBoxButtons.OK);
			return;
		}
		
		ListViewItem item = new ListViewItem(nominalId.ToString());
		item.SubItems.Add(nominalValue.ToString());
		
		listView.Items.Add(item);
		
		nominalConvertationTable[nominalId]	= nominalValue;
		supportedNominalsPairs.Add(new Pair(nominalId, nominalValue));
	}
	
	public void RemoveNominal(ListViewItem listItem, ListView listView)
	{
		// The id and value are parsed back from the row's two cells. A row whose id is not in the
		// table is left as it is.
		int nominalId		= System.Convert.ToInt32(listItem.SubItems[0].Text);
		int nominalValue	= System.Convert.ToInt32(listItem.SubItems[1].Text);
		
		if(this.nominalConvertationTable.Contains(nominalId))
		{
			nominalConvertationTable.Remove(nominalId);
			// The break follows the removal at once, so the enumerator never advances over the
			// changed list.
			foreach(Pair pairs in supportedNominalsPairs)
			{
				if( (nominalId == (int)pairs.First) &&
					(nominalValue == (int)pairs.Second))
				{
					supportedNominalsPairs.Remove(pairs);
					break;
				}
			}
			
			listView.Items.Remove(listItem);
		}
	}
	
	public void ReplaceNominal(int nominalId, int nominalValue, ListViewItem item, ListView listView)
	{
		int prevNominalId		= System.Convert.ToInt32(item.SubItems[0].Text);
		int prevNominalValue	= System.Convert.ToInt32(item.SubItems[1].Text);
				
		// The old entry leaves all three stores before AddNominal runs, so the same id can be kept
		// with a new value, e.g. 5→100 becoming 5→200. If the new id belongs to another row,
		// AddNominal refuses it and the old entry stays removed.
		nominalConvertationTable.Remove(prevNominalId);
		
		foreach(Pair pairs in supportedNominalsPairs)
		{
			if((prevNominalId == (int)pairs.First) &&
				(prevNominalValue == (int)pairs.Second))
			{
				supportedNominalsPairs.Remove(pairs);
				break;
			}
		}
		
		listView.Items.Remove(item);
		
		AddNominal(nominalId, nominalValue, listView);
		
	}
	
	public void ReadNominals(ListView listView)
	{
		XmlNodeList nominalsList = configurationNode.SelectNodes("Nominals");
		// More than one Nominals element throws; none loads nothing.
		if(nominalsList.Count > 1)
		{
			throw new ArgumentException("Разрешено не более одного тега <Nominals>.");
		}
		
		if(nominalsList.Count > 0)
		{
			XmlNodeList nominals = nominalsList.Item(0).SelectNodes("Nominal");

			if(nominals != null)
			{
				int id, value;
				foreach(XmlNode node in nominals)
				{
					// Each Nominal needs integer id and value attributes, e.g. id="3" value="100"
					// adds the row 3 | 100.
					id		= System.Convert.ToInt32(node.Attributes["id"].Value);
					value	= System.Convert.ToInt32(node.Attributes["value"].Value);

					AddNominal(id, value, listView);
				}
			}
		}
	}

	public void UpdateNominals()
	{
		XmlNodeList nominalsList = configurationNode.SelectNodes("Nominals");
		if(nominalsList.Count > 1)
		{
			throw new ArgumentException("Разрешено не более одного тега <Nominals>.");
		}
		
		XmlNode nominalsNode = nominalsList.Item(0);
		// An absent Nominals element is created under the configuration node.
		if(nominalsNode == null)
		{
			nominalsNode = configurationNode.OwnerDocument.CreateElement("Nominals");
			configurationNode.AppendChild(nominalsNode);
		}
		
		// The element is cleared and rebuilt from supportedNominalsPairs, so pairs (1,10) and
		// (2,50) give two Nominal elements in that order.
		nominalsNode.InnerXml = "";
		int nominalId, nominalValue;
		foreach(Pair names in supportedNominalsPairs)
		{
			nominalId	= (int)names.First;
			nominalValue= (int)names.Second;
			
			nominalsNode.InnerXml = nominalsNode.InnerXml + 
				"<Nominal id=\"" 	+ nominalId + 
				"\" value=\""		+ nominalValue + "\" />"
				+ System.Environment.NewLine;
		}
	} 
	
}
}
