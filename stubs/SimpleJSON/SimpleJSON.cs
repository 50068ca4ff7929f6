// Stand-in for SimpleJSON: only the namespace, which LastResultView names and does not use.
namespace SimpleJSON
{
	internal class JSONNode {}
}
