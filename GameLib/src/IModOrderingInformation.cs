/*
 * Declares read-only mod ordering data: index, group, priority, and string lists to load before or
 * after.
 */
using System;
using System.Collections.Generic;


namespace GameLib
{

public interface IModOrderingInformation
{
	int							Index		{ get; }
	string						Group		{ get; }
	int							Priority	{ get; }

	IList<string>				LoadBefore	{ get; }
	IList<string>				LoadAfter	{ get; }
}

}
