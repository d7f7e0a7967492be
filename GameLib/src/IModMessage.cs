/*
 * Declares a cloneable mod matcher carrying a settable IfMissing flag.
 */
using System;


namespace GameLib
{

public interface IModMessage<T> : IModMatcher<T>, ICloneable
	where T : IMod
{
	bool					IfMissing				{ get; set; }
}

}
