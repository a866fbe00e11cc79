/*
 * Maps named options to XPath locations inside one XML node, checks their text against a regular
 * expression, and moves that text between the XML and on-screen presenters. Callers add options,
 * attach presenters with SetPresenter, call FeedPresentation to fill the controls, and later call
 * HarvestPresentation to write the edits back. IsCompatible and the indexer read or write single
 * values directly. Every path goes through Option, which reports XPath errors and format
 * mismatches as ArgumentException. The required flag decides whether a missing or malformed value
 * is an error or is silently skipped.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections;

namespace SydeVia.Xenus.Configuration
{
	public class Configurator
	{
		public class Option
		{
			string name;
			string xpath;
			Regex regex;
			bool required;

			public Option(string name,string xpath,string regex,bool required)
			{
				this.name=name;
				this.xpath=xpath;
				// The pattern is not anchored, so IsMatch succeeds if any substring matches,
				// unless the pattern itself contains ^ and $.
				this.regex= new Regex(regex);
				this.required=required;
			}
			public bool IsValidValue(string val)
			{
				return regex.IsMatch(val);
			}
			public string GetValueUnchecked(XmlNode configurationNode)
			{
				try
				{
					 // Returns InnerXml, so markup inside the node comes back as text. Null means
					 // the path selects nothing.
					 XmlNode n=configurationNode.SelectSingleNode(xpath);
					 if(n==null)
					  return null;
					 else
					  return n.InnerXml;
				}
				catch(System.Xml.XPath.XPathException e)
				{
					throw new ArgumentException("Неправильно сформированный путь опции: "+e.Message,xpath);
				}
			}


			public string GetValue(XmlNode configurationNode)
			{
			   // Unlike GetValueUnchecked, this fails on a missing or mismatching value whether or
			   // not the option is required.
			   string res=GetValueUnchecked(configurationNode);
			   if(res==null)
				throw new  ArgumentException("Опция не найдена");

			   if(!this.IsValidValue(res))
				throw new ArgumentException("Значение опции "+name+" не соответствует формату");

			    return res;
			}

			public void SetValueUnchecked(XmlNode configurationNode,string val)
			{
			     try
			     {
					 XmlNode n=configurationNode.SelectSingleNode(xpath);
					 if(n==null)
						  throw new ArgumentException("Опция "+name+" не найдена");
					 else
						  n.InnerXml=val;
				}
				catch(System.Xml.XPath.XPathException e)
				{
					throw new ArgumentException("Неправильно сформированный путь опции : "+name + ". "+e.Message,xpath);
				}
			}

			public void SetValue(XmlNode configurationNode,string val)
			{
				// An optional option ignores null or mismatching input and leaves the XML
				// unchanged. A required one falls through to the throw below.
				if((val==null)||(!this.IsValidValue(val)))
				{
				  if(!required)
				   return;
				}

				if(!this.IsValidValue(val))
				 throw new  ArgumentException("Значение опции "+name+" не соответствует формату");

				SetValueUnchecked(configurationNode,val);
			}

	     	IPresenter presenter;
	     	public IPresenter Presenter
	     	{
	     		get{return presenter;}
	     		set
	     		{
	     			presenter=value;
	     			// The pattern is handed over at once, so a presenter that validates input
	     			// checks the same rule as IsValidValue.
	     			presenter.Regex=regex.ToString();
	     		}
	     	}


	     	public void FeedPresenter(XmlNode configurationNode)
	     	{
	     		if(presenter!=null)
	     		{
	     			string val=GetValueUnchecked(configurationNode);

	     			// A required option that is missing or invalid throws before the presenter is
	     			// touched. An optional one is still shown, including invalid text, and a
	     			// missing value is shown as an empty string.
	     			if((val==null)||!this.IsValidValue(val))
	     			{
	     				if(required)
	     				  throw new  ArgumentException("Значение опции "+name+" не соответствует формату");
	     			}

	     			if(val==null)
	     			  val=String.Empty;

	     			presenter.Value=val;
	     		}
	     	}

	     	public void HarverstPresenter(XmlNode configurationNode)
	     	{
	     	    // Writing through SetValue means the optional-skip rule also applies to values the
	     	    // user edited.
	     	    if(presenter!=null)
	     	      SetValue(configurationNode,presenter.Value);
	     	}

	     	public string Name
	     	{
	     		get{return name;}
	     	}

	     	public string XPath
	     	{
	     		get{return xpath;}
	     	}

	     	public bool IsRequired
	     	{
	     		get{return required;}
	     	}
		}


		protected XmlNode configurationNode;
		public Configurator(XmlNode configurationNode)
		{
			this.configurationNode=configurationNode;
		}

		/// <summary>
		/// Keyed by option name. Indexing an absent key gives null, and every lookup below relies
		/// on that.
		/// </summary>
		protected Hashtable options= new Hashtable();

		public void AddOption(string name,string xpath,string regex,bool required)
		{
			// A duplicate name is rejected, not replaced.
			if(options[name]!=null)
				throw new ArgumentException("Опция с именем '"+name+"' уже существует");

		    options[name]=new Option(name,xpath,regex,required);
		}

		public void AddOption(string name,string xpath,string regex)
		{
			AddOption(name,xpath,regex,true);
		}

		public void RemoveOption(string name)
		{
			if(options[name]!=null)
			  options.Remove(name);
		}

		public Hashtable Options
		{
			get{return options;}
		}

		public void SetPresenter(string optionName,IPresenter presenter)
		{
			Option option=(Option)options[optionName];
			if(option==null)
				   throw new ArgumentException("Опция с именем '"+optionName+"' не найдена");

			option.Presenter=presenter;
		}

		public virtual bool IsCompatible()
		{
			// The first required option that fails makes the whole node incompatible. Failures of
			// optional options are ignored.
			foreach(Option op in options.Values)
			{
				try
				{
					op.GetValue(configurationNode);
				}
				catch(ArgumentException)
				{
					if(op.IsRequired)
					 return false;
				}
			}

		  return true;
		}

		public void FeedPresentation()
		{
			foreach(Option op in options.Values)
			{
				op.FeedPresenter(configurationNode);
			}
		}

		public void HarvestPresentation()
		{
			foreach(Option op in options.Values)
			{
				op.HarverstPresenter(configurationNode);
			}
		}


		public string this[string name]
		{
			set
			{
				Option option=(Option)options[name];
				if(option==null)
				 throw new ArgumentException("Опция с именем '"+name+"' не найдена");

				option.SetValue(configurationNode,value);
			}

			get
			{
				Option option=(Option)options[name];
				if(option==null)
				 throw new ArgumentException("Опция с именем '"+name+"' не найдена");

				return option.GetValue(configurationNode);
			}

		}

		public  String nameToRegex(String name)
		{
			String result=string.Empty;
			
			for(int i=0;i<name.Length;i++)
			{
				// Wraps each of . ^ $ * + ? in a character class so that it matches literally, so
				// "a.b*" becomes "a[.]b[*]". All other characters are copied unchanged.
				bool special=(name[i]=='.')||(name[i]=='^')||(name[i]=='$')||(name[i]=='*')||(name[i]=='+')||(name[i]=='?');
	            
				if(special)
				   result+='[';
			       result+=name[i];
			    if(special)
				   result+=']';
			}
			
			return result;
		}
	}
}
