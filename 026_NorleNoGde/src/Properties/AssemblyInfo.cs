using System.Runtime.CompilerServices;

// The editor's undo session scope is internal; the tests open it as the editor's commands do.
[assembly: InternalsVisibleTo("Tests")]
