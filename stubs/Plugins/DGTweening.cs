// Stand-in for DOTween: the scripts import the DG.Tweening namespace but use nothing from it.
namespace DG.Tweening
{
	class Unused { }
}
