/*
 * Enumerates mod states and mod change kinds, where conflicts, dependencies and messages each get
 * added, removed, changed and reset values.
 */
namespace GameLib
{
public enum ModState
{
	Conflicts,
	Dependencies,
	Messages,
	Active,
	None
}



public enum ModChangeType
{
	IdChanged,
	TitleChanged,
	FileChanged,
	UriChanged,

	ConflictAdded,
	ConflictRemoved,
	ConflictChanged,
	ConflictsReset,

	DependencyAdded,
	DependencyRemoved,
	DependencyChanged,
	DependenciesReset,

	MessageAdded,
	MessageRemoved,
	MessageChanged,
	MessagesReset
}

}
