/*
 * Declares mod preferences: a settable rating, read-only ignored conflict, dependency and message
 * pattern lists, ordering information, and Load and Save operations.
 */
using System.Collections.Generic;


using System.Xml.Serialization;

using Microsoft.Win32;


namespace GameLib
{
public interface IModPreferences
{
	int							Rating						{ get; set; }

	IList<string>				IgnoredConflictPatterns		{ get; }
	IList<string>				IgnoredDependencyPatterns	{ get; }
	IList<string>				IgnoredMessagePatterns		{ get; }

	IModOrderingInformation		OrderingInformation			{ get; }


	void						Load();
	void						Save();
}

}
