/*
 * Enumerates sort orders, each paired with its reverse, file comparison kinds, and actions a
 * matcher handler can take.
 */
namespace GameLib
{
public enum SortType
{
	ActualOrder,
	ActualOrderReverse,
	
	FileName,
	FileNameReverse,
	
	TimeModified,
	TimeModifiedReverse
};



public enum ModFileComparisonType
{
	TimeModified,
	FileName
};



public enum ModMatcherHandlerAction
{
	EnableMod,
	EnableMatchingMod,
	DisableMod,
	DisableMatchingMod,
	DoNothing
}

}
