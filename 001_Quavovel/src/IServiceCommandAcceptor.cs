/*
 * A single public callback receives a service command as an integer.
 */
namespace Quavovel
{
	public interface IServiceCommandAcceptor
	{
		void OnCommand(int command);
	}
}
