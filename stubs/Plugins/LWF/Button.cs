// Stands in for the LWF renderer (LWF.Button): the button an event came from; events here come from the timeline, with none.
namespace LWF
{
	public class Button
	{
	}
}
