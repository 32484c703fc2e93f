/*
 * Five choices valued 0 to 4; None_UseInterfaceAnimation is last, at 4.
 */
using UnityEngine;

public enum LoadingDirection{
	LeftToRight,
	RightToLeft,
	BottomToTop,
	TopToBottom,
	None_UseInterfaceAnimation
}
