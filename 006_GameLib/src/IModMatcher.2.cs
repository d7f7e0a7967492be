using System;


namespace GameLib
{

/// <summary>
/// Also implements non-generic IModMatcher and ICloneable, so matchers can be copied and handled
/// without knowing T.
/// </summary>
public interface IModMatcher<T> : IModMatcher, ICloneable
	where T : IMod
{
	T					Owner					{ get; set; }



	bool				Matches( IModCollection<T> modList );
	/// <summary>
	/// Matches accepts any IMod to exclude, while Match requires a T.
	/// </summary>
	bool				Matches( IModCollection<T> modList, IMod excludeMod );
	bool				Matches( IModCollection<T> modList, IModCollection<T> excludeMods );
	bool				Matches( T thisMod );


	IModCollection<T>	Match( IModCollection<T> modList );
	IModCollection<T>	Match( IModCollection<T> modList, T excludeMod );
	IModCollection<T>	Match( IModCollection<T> modList, IModCollection<T> excludeMods );
}

}
