/*
 * The contract for control adapters that Configurator fills and reads back as text.
 */
namespace SydeVia.Xenus.Configuration
{
	public interface IPresenter
	{
		string Value{set;get;}
		string Regex {set;}
	}
}
