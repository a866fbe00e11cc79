/*
 * Counts accepted bills per nominal and keeps those counters, a collection number and a running
 * total in a SHA-1-signed XML file. The file is rewritten after every change. Each write goes to a
 * temporary file first, which then replaces the main one. Collect adds the counters to the running
 * total, bumps the collection number, appends a record to a separate signed log file, builds an
 * optional check and zeroes the counters. Fill walks the nominals once and passes per-nominal and
 * total figures to a callback. That one walk is used both for the "name=value;" parameter string
 * and for the XML log children.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.IO;
using System.Xml;
using System.Collections;
using System.Security.Cryptography;
using log4net;
using EldeLia;
using NordeZa;
using AlriNix;

namespace Quavovel
{
	internal class Collector
	{

		/// <summary>
		/// Callback used by Fill, invoked once per supported nominal and once more for "Total".
		/// targets carries whatever state the callback needs: a string slot or a document and a
		/// parent node.
		/// </summary>
		private delegate void FillDelegate(object[] targets, string name, int count, int sum);

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private const string nominalVariablePrefix = "Nominal";
		private const string filename = "collector.xml";
		private const string temporaryFilename = "collector.new.xml";
		private const string logFilename = "collector_log.xml";
		private const string temporaryLogFilename = "collector_log.new.xml";

		private const string tagName = "Collector";
		private const string logTagName = "Log";
		private const string collectionTagName = "Collection";

		private const string strDateTime = "dateTime";
		
		private const string strCollectionNumber = "collectionNumber";
		private const string strAccumulativeTotal = "accumulativeTotal";
		private const string strSignature = "signature";
		private const string strCollectionNumberParameter = "CollectionNumber";
		private const string strAccumulativeTotalParameter = "AccumulativeTotal";

        private const string collectionCheckType = "CollectionCheck";
        private const string informationCheckType = "InformationCheck";
		
		/// <summary>
		/// Keyed by nominal (boxed int) with boxed int counts. After Reset, every supported nominal
		/// has an entry, so the unchecked casts elsewhere rely on that.
		/// </summary>
		private Hashtable counters;
		private CheckManager checkManager;
		private int[] supportedNominals;

		private long collectionNumber;
		/// <summary>
		/// Running sum of all collected money across collections; Reset does not clear it, and only
		/// Collect increases it.
		/// </summary>
		private long accumulativeTotal;
		private string lastCollectionParameters;

		public Collector(CheckManager checkManager, IBillAcceptorTraits billAcceptorTraits)
		{
			this.checkManager = checkManager;
			counters = new Hashtable();
			accumulativeTotal = 0;
			SetBillAcceptorTraits(billAcceptorTraits);
			// Counters are zeroed before loading, so SaveToFile can run safely when no file
			// exists. A leftover temporary file also counts as existing state, because a save may
			// have stopped before the move.
			Reset();
			if(File.Exists(temporaryFilename) || File.Exists(filename))
				LoadFromFile();
			else
				SaveToFile();
		}

		public void Take(int nominal)
		{
			// Nominals outside the supported list are ignored with no save. Each accepted bill
			// rewrites the whole signed file.
			if(counters.Contains(nominal))
			{
				int count = (int)counters[nominal];
				counters[nominal] = ++count;
				SaveToFile();
			}
		}


		/// <summary>
		/// The order matters: the parameter string is captured after the total and number are
		/// updated but before Reset, so it holds the collected counts. Example: counters 100×3 and
		/// 500×1 with total 0 give AccumulativeTotal=800, CollectionNumber=1, TotalSum=800. A null
		/// check skips printing but still collects.
		/// </summary>
		public ICheck Collect(ICheck check)
		{
			foreach(int i in supportedNominals)
			{
				accumulativeTotal += (int)counters[i] * i;
			}
			collectionNumber++;
			lastCollectionParameters = GetCollectionParameters();
			if(check != null)
				check = checkManager.GetCheck(check, collectionCheckType, lastCollectionParameters);
			UpdateLog();
			Reset();
			SaveToFile();
			return check;
		}

		public ICheck GetInformation(ICheck check)
		{
			return checkManager.GetCheck(check, informationCheckType, GetCollectionParameters());
		}

		/// <summary>
		/// Output looks like
		/// "Nominal100Count=3;Nominal100Sum=300;…TotalCount=4;TotalSum=800;CollectionNumber=1;AccumulativeTotal=800;",
		/// with nominals in supportedNominals order.
		/// </summary>
		public string GetCollectionParameters()
		{
			object[] targets = new object[] {string.Empty};
			Fill(targets, new FillDelegate(StringFill));
			string result = (string)targets[0];
			result += strCollectionNumberParameter + "=" + collectionNumber.ToString() + ";";
			result += strAccumulativeTotalParameter + "=" + accumulativeTotal.ToString() + ";";

			return result;
		}

		public string LastCollectionParameters
		{
			get
			{
				return lastCollectionParameters;
			}
		}

		/// <summary>
		/// Money currently held since the last collection. It is computed fresh on each read from
		/// the counters, not from accumulativeTotal.
		/// </summary>
		public int Sum
		{
			get
			{
				int sum = 0;
				foreach(int nominal in supportedNominals)
				{
					int count = (int)counters[nominal];
					sum += count*nominal;
				}
				return sum;
			}
		}

		public int BillCount
		{
			get
			{
				int count = 0;
				foreach(int nominal in supportedNominals)
				{
					int nominalCount = (int)counters[nominal];
					count += nominalCount;
				}
				return count;
			}
		}

		private void SetBillAcceptorTraits(IBillAcceptorTraits billAcceptorTraits)
		{
			supportedNominals = billAcceptorTraits.SupportedNominals;
		}

		private void Reset()
		{
			foreach(int nominal in supportedNominals)
			{
				counters[nominal] = 0;
			}
		}

		/// <summary>
		/// Failures in the delete or the move are logged, not thrown. If the move fails, the
		/// temporary file stays behind, and the next load prefers it.
		/// </summary>
		private void OverrideFile(string destinationFilename, string temporaryFilename)
		{
			try
			{
				if(File.Exists(destinationFilename))
				{
					File.Delete(destinationFilename);
				}
			}
			catch(Exception ex)
			{
				log.Error("Ошибка удаления старого файла", ex);
			}
			try
			{
				File.Move(temporaryFilename, destinationFilename);
			}
			catch(Exception ex)
			{
				log.Error("Невозможно заместить файл", ex);
			}
		}

		/// <summary>
		/// The signature is SHA-1 over the attribute values, joined with no separators in insertion
		/// order: collection number, total, then each nominal count. It is Base64-encoded and
		/// appended last, so it is not part of its own input.
		/// </summary>
		private void SaveToFile()
		{
			XmlDocument document = new XmlDocument();
			XmlNode collectorNode = document.CreateNode(XmlNodeType.Element, tagName, string.Empty);
			collectorNode.Attributes.Append(CreateAttribute(document, strCollectionNumber, collectionNumber.ToString()));
			collectorNode.Attributes.Append(CreateAttribute(document, strAccumulativeTotal, accumulativeTotal.ToString()));
			foreach(int nominal in supportedNominals)
			{
				collectorNode.Attributes.Append(CreateAttribute(document, nominalVariablePrefix + nominal.ToString(), counters[nominal].ToString()));
			}

			string signatureData = string.Empty;
			foreach(XmlAttribute attribute in collectorNode.Attributes)
			{
				signatureData += attribute.Value;
			}
			
			SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
			byte[] hashedPassword = sha1.ComputeHash(System.Text.Encoding.Default.GetBytes(signatureData));
			collectorNode.Attributes.Append(CreateAttribute(document, strSignature, Convert.ToBase64String(hashedPassword)));
			
			document.AppendChild(collectorNode);
			
			// Writing the temporary file first means an interrupted save still leaves one complete
			// file for LoadFromFile to pick up.
			document.Save(temporaryFilename);
			OverrideFile(filename, temporaryFilename);
		}

		/// <summary>
		/// The signature is recomputed over every attribute except the signature, in document
		/// order, which matches the save order. A mismatch logs and throws DeploymentException. A
		/// missing nominal attribute loads as 0. A Format or Overflow error resets only the
		/// counters and resaves. Number and total keep whatever was parsed before the failure, or
		/// their prior values.
		/// </summary>
		private void LoadFromFile()
		{
			XmlDocument document = new XmlDocument();
			if(File.Exists(temporaryFilename))
			{
				document.Load(temporaryFilename);
			}
			else
			{
				document.Load(filename);
			}
			XmlNode collectorNode = document.SelectSingleNode(tagName);
			try
			{
				string signatureData = string.Empty;
				foreach(XmlAttribute attribute in collectorNode.Attributes)
				{
					if(attribute.Name != strSignature)
						signatureData += attribute.Value;
				}
			
				SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
				byte[] hashedPassword = sha1.ComputeHash(System.Text.Encoding.Default.GetBytes(signatureData));
				if(Convert.ToBase64String(hashedPassword) != collectorNode.Attributes[strSignature].Value)
				{
					log.Fatal("Нарушение цифровой подписи в файле инкассационных данных.");
					throw new DeploymentException("Нарушение цифровой подписи в файле инкассационных данных.");
				}
				collectionNumber = Convert.ToInt64(collectorNode.Attributes[strCollectionNumber].Value);
				accumulativeTotal = Convert.ToInt64(collectorNode.Attributes[strAccumulativeTotal].Value);
				foreach(int nominal in supportedNominals)
				{
					string attributeName = nominalVariablePrefix + nominal.ToString();
					if(collectorNode.Attributes[attributeName] != null)
						counters[nominal] = Convert.ToInt32(collectorNode.Attributes[attributeName].Value);
					else
						counters[nominal] = Convert.ToInt32(0);
				}
			}
			catch(FormatException)
			{
				Reset();
				SaveToFile();
			}
			catch(OverflowException)
			{
				Reset();
				SaveToFile();
			}
		}

		private XmlNode GetNode(XmlDocument xd, string name, XmlAttribute[] attributes)
		{
			XmlNode node = xd.CreateNode(XmlNodeType.Element, name, string.Empty);
			if(attributes != null)
			{
				foreach(XmlAttribute attribute in attributes)
				{
					node.Attributes.Append(attribute);
				}
			}
			return node;
		}

		private XmlAttribute CreateAttribute(XmlDocument xd, string name, string val)
		{
			XmlAttribute attribute = xd.CreateAttribute(name);
			attribute.Value = val;
			return attribute;
		}

		/// <summary>
		/// Loads the existing log (temporary file first) or starts an empty Log element, then
		/// appends one Collection record. It signs the Log node's InnerText. Appending a
		/// "signature" attribute replaces any existing one of that name, so the log carries a
		/// single signature.
		/// </summary>
		private void UpdateLog()
		{
			XmlDocument logDocument = new XmlDocument();
			if(File.Exists(temporaryLogFilename))
			{
				logDocument.Load(temporaryLogFilename);
			}
			else if(File.Exists(logFilename))
			{
				logDocument.Load(logFilename);
			}
			else
			{
				logDocument.LoadXml("<Log></Log>");
			}
			XmlNode logNode = logDocument.SelectSingleNode(logTagName);
			logNode.AppendChild(CreateNewRecordNode(logDocument));

			byte[] logData = System.Text.Encoding.Default.GetBytes(logNode.InnerText);
			SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
			byte[] hashedPassword = sha1.ComputeHash(logData);
			logNode.Attributes.Append(CreateAttribute(logDocument, strSignature, Convert.ToBase64String(hashedPassword)));
			
			logDocument.Save(temporaryLogFilename);
			OverrideFile(logFilename, temporaryLogFilename);
		}

		/// <summary>
		/// Record attributes are the local time in the current culture's format, collection number
		/// and running total. Child elements are added per nominal plus "Total", each with count
		/// and sum.
		/// </summary>
		private XmlNode CreateNewRecordNode(XmlDocument xd)
		{ 
			XmlAttribute attrDateTime = CreateAttribute(xd, strDateTime, DateTime.Now.ToString());
			XmlAttribute attrCollectionNumber = CreateAttribute(xd, strCollectionNumber, collectionNumber.ToString());
			XmlAttribute attrAccumulativeTotal = CreateAttribute(xd, strAccumulativeTotal, accumulativeTotal.ToString());
			
			
			XmlNode node = GetNode(xd, collectionTagName, new XmlAttribute[] {attrDateTime, attrCollectionNumber, attrAccumulativeTotal});

			object[] targets = new object[] {xd, node};
			Fill(targets, new FillDelegate(XmlFill));

			return node;
		}

		private void XmlFill(object[] targets, string name, int count, int sum)
		{
			XmlDocument xd = (XmlDocument)targets[0];
			XmlNode node = (XmlNode)targets[1];
			
			XmlAttribute attrCount = CreateAttribute(xd, "count", count.ToString());
			XmlAttribute attrSum = CreateAttribute(xd, "sum", sum.ToString());
			AppendNode(name, new XmlAttribute[] {attrCount, attrSum}, xd, node);
		}

		/// <summary>
		/// Strings are immutable, so the growing text is written back into targets[0] for the
		/// caller to read after Fill returns.
		/// </summary>
		private void StringFill(object[] targets, string name, int count, int sum)
		{
			string s = (string)targets[0];
			s += name + "Count=" + count.ToString() + ";";
			s += name + "Sum=" + sum.ToString() + ";";
			targets[0] = s;
		}

		/// <summary>
		/// Example: nominals {10, 50} with counts {2, 1} produce calls (Nominal10, 2, 20),
		/// (Nominal50, 1, 50), then (Total, 3, 70).
		/// </summary>
		private void Fill(object[] targets, FillDelegate fillDelegate)
		{
			int totalCount = 0;
			int totalSum = 0;
			foreach(int nominal in supportedNominals)
			{
				int count = (int)counters[nominal];
				int sum = (int)counters[nominal] * nominal;
				string name = nominalVariablePrefix + nominal.ToString();
				fillDelegate(targets, name, count, sum);
				
				totalCount += count;
				totalSum += sum;
			}
			fillDelegate(targets, "Total", totalCount, totalSum);
		}					

		private void AppendNode(string nodeName, XmlAttribute[] attributes, XmlDocument xd, XmlNode rootNode)
		{
			XmlNode node = GetNode(xd, nodeName, attributes);
			rootNode.AppendChild(node);
		}
	}
}
