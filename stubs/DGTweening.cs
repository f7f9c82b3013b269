// Stand-in for the tweening library's namespace (not the library): the scripts only name it in a
// using, and call none of its members, so it holds one empty placeholder type.
namespace DG.Tweening {
	static class NamespacePlaceholder { }
}
