using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

namespace NorleNo.Common.Base
{
	/// <summary>
	/// Path helper that converts paths between full, relative and macro forms. Instances hold the
	/// macro back-map, so conversions that use macros need an instance; the remaining helpers are
	/// static.
	/// </summary>
	public class CyPathUtil
	{
		public const int MAX_DIR_LENGTH = 248;
		public const int MAX_DIR_LENGTH_WARNING_MARGIN = 25;
		public const int MAX_PATH_LENGTH = 260;

		private CyDictionary<string,string> m_backmaps;
		private PlatformID m_platform;

		private static readonly string DIR_SEPERATOR = Path.DirectorySeparatorChar.ToString();
		private static readonly string DOUBLE_DIR_SEPERATOR = DIR_SEPERATOR + DIR_SEPERATOR;
		private static readonly char[] SPECIAL_MAKE_CHARS = new char[4] { ' ', '\t', '%', '\\' };
		/// <summary>
		/// Matches a macro reference such as ${NAME}: a letter first, then letters, digits or
		/// underscores.
		/// </summary>
		private static readonly Regex m_envVarRegExp = new Regex(@"\${[A-Za-z][A-Za-z0-9_]*}", RegexOptions.Compiled );

		/// <summary>
		///      Matches relative directory descriptions such as \.\ or \..\ or /././
		///  with an eye toward relative directories that use backslashes.
		///
		///      Watch out!  This regexp must not modify consecutive bits of the string.
		///  Otherwise, each use of Regex.Replace() will continue from the end of the string.
		/// </summary>
		private static readonly Regex m_relativePattern = new Regex( @"([/\\]|^)\.\.?([/\\]|$)", RegexOptions.ExplicitCapture | RegexOptions.Compiled ) ;

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern uint GetShortPathName( string path, StringBuilder shortPath, uint shortPathLength);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern uint GetLongPathName( string shortPath, StringBuilder longPath, uint longPathLength);

		#region Accessors

		public static string PathDirSeperator
		{
			get { return DIR_SEPERATOR; }
		}

		public static char PathDirSeperatorAsChar
		{
			get { return Path.DirectorySeparatorChar; }
		}

		#endregion


		#region public methods

		public CyPathUtil()
		{
			m_backmaps = new CyDictionary<string,string>();
			m_platform = System.Environment.OSVersion.Platform;

			switch (m_platform)
			{
				case PlatformID.Win32S:
				case PlatformID.Win32Windows:
				case PlatformID.Win32NT:
				case PlatformID.WinCE:
					break;
				case PlatformID.Unix:
					break;
			}
		}

		/// <summary>
		/// Check the file name and folder chars to be exact the same as on disk
		/// Corrects file ending when we do not have an exact match
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		public static FileInfo CorrectFileCase(FileInfo info, out CyErr err)
		{
			err = CyErr.Ok;

			if (Directory.Exists(info.DirectoryName) == true)
			{
				try
				{
					// The file name is passed as the search pattern, so the results carry the
					// on-disk casing. The case-insensitive compare below then picks the matching
					// entry.
					string [] files = Directory.GetFiles(info.DirectoryName, info.Name);
					foreach (string file in files)
					{
						if (String.Equals(info.FullName, file, StringComparison.OrdinalIgnoreCase) == true)
						{
							return new FileInfo(file);
						}
					}
				}
				catch (UnauthorizedAccessException e)
				{
					// Access errors are reported through err, and the given info is still returned
					// unchanged.
					err = new CyErr(e);
				}
			}

			// didn't find it 
			return info;
		}



		/// <summary>
		/// Returns 8.3 convention path name for given file
		/// </summary>
		/// <param name="longFileName">long file name path that exists on disk</param>
		/// <returns>string normal file name path</returns>
		public static string GetShortPathName(string longFileName)
		{
			string shortPath = string.Empty;
			if (File.Exists(longFileName))
			{
				// The buffer holds 255 characters. The result is empty when the file does not
				// exist.
				StringBuilder shortPathName = new StringBuilder(255);
				CyPathUtil.GetShortPathName(longFileName, shortPathName, (uint)shortPathName.Capacity);
				shortPath = shortPathName.ToString();
			}
			return shortPath;
		}

		/// <summary>
		/// Returns non-8.3 convention path name for given file
		/// </summary>
		/// <param name="shortFileName">8.3 file name path</param>
		/// <returns>string normal file name path</returns>
		public static string GetLongPathName(string shortFileName)
		{
			string longPath = string.Empty;
			if (File.Exists(shortFileName))
			{
				// The buffer holds 255 characters. The result is empty when the file does not
				// exist, and callers treat empty as "no long name".
				StringBuilder longPathName = new StringBuilder(255);
				CyPathUtil.GetLongPathName(shortFileName, longPathName, (uint)longPathName.Capacity);
				longPath = longPathName.ToString();
			}
			return longPath;
		}

		/// <summary>
		/// Escapes all special characters in the given path with backslash, backslashes
		/// are replaced with forward slashes and trailing forward slashes are removed
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string EscapePathForMake(string path)
		{
			StringBuilder output = new StringBuilder();
			int startIdx = 0;
			int idx;
			while ((idx = path.IndexOfAny(SPECIAL_MAKE_CHARS, startIdx)) >= 0)
			{
				output.Append(path.Substring(startIdx, idx - startIdx));
				if (path[idx] == '\\')
				{
					output.Append('/');
				}
				else
				{
					output.Append('\\');
					output.Append(path[idx]);
				}
				startIdx = idx + 1;
			}
			if (startIdx < path.Length)
				output.Append(path.Substring(startIdx));
			// Trailing slashes are removed even when they come from the input. This includes a
			// path that was only slashes, which becomes empty.
			while (output.Length > 0 && output[output.Length - 1] == '/')
				output.Remove(output.Length - 1, 1);
			return output.ToString();
		}

		/// <summary>
		/// This method returns string with removed escape characters
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string UnescapePathFromMake(string path)
		{
			StringBuilder output = new StringBuilder();
			int startIdx = 0;
			int idx;
			char[] escCharSearchString = new char[] { '\\' };
			List<char> specCharList = new List<char>(SPECIAL_MAKE_CHARS);
			while ((idx = path.IndexOfAny(escCharSearchString, startIdx)) >= 0)
			{
				// The escaping backslash is left out, and the escaped character is copied on the
				// next pass because startIdx points at it.
				if (idx < (path.Length - 1) && specCharList.Contains(path[idx + 1]))
				{
					output.Append(path.Substring(startIdx, idx - startIdx));
				}
				else if (idx < (path.Length - 1))
				{
					output.Append(path.Substring(startIdx, idx - startIdx + 1));
				}
				startIdx = idx + 1;
			}
			if (startIdx < path.Length)
			{
				output.Append(path.Substring(startIdx));
			}
			return output.ToString();
		}

		/// <summary>
		///   Quick check for whether path is already in canonical form.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static bool IsCanonical( string path )
		{
			// A canonical path is non-empty and rooted, uses no alternate separators, has no "."
			// or ".." segments, and holds no ${...} macros.
			return !string.IsNullOrEmpty( path )
				&& IsRooted( path )
				&& ( -1 == path.IndexOf( Path.AltDirectorySeparatorChar ) )
				&& ( ! HasRelative( path ) )
				&& ( ! HasEnvVar( path ) );
		}

		public void CopyBackMap(CyPathUtil other)
		{
			foreach (KeyValuePair<string,string> kvp in other.m_backmaps)
			{
				// Entries from the other instance overwrite entries here that share the same macro
				// name. Entries found only here are kept.
				m_backmaps[kvp.Key] = kvp.Value;
			}
		}

		/// <summary>
		/// Set macro names for path 
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public CyErr SetBackMap(string name, string value)
		{
			CyErr err = CyErr.OK;
			// Only a complete ${NAME} token is accepted as a key. The value is stored with uniform
			// slashes so that prefix matching in DoBackMapping lines up with cleaned paths.
			if ( Regex.IsMatch( name, @"^\${[A-Za-z][A-Za-z0-9_]*}$" ) )
			{
				m_backmaps[ name ] = MakeSlashesUniform( value );
			}
			else
			{
				err = new CyErr( MiroVikResources.IllFormedBackmapValue, name );
			}
			return err;
		}

		#endregion

		#region private methods

		/// <summary>
		///   Create full pathname from arbitrary given pathname and anchoring directory pathname.  This is order-critical.
		/// 
		///  Input is not necessarily canonical or clean.
		/// </summary>
		/// <param name="givenPathname"></param>
		/// <param name="anchorDirectory"></param>
		/// <param name="errors">contains any errors</param>
		/// <returns></returns>
		public string CreateCanonical(string givenPathname, string anchorDirectory, out CyErr errors)
		{
			// Both inputs are normalized before anything else, because the steps after this assume
			// native separators with no surrounding spaces.
			string cleanGivenPathname = MakeSlashesUniform(givenPathname).Trim();
			string cleanAnchorDirectory = MakeSlashesUniform(anchorDirectory).Trim();

			return CreateCanonicalFromCleanNames(cleanGivenPathname, cleanAnchorDirectory, out errors );
		}

		/**
		 *   cleanGivenPathname must not be empty.  The rest are all pretty much guaranteed safe.
		 */
		private string CreateCanonicalFromCleanNames(string cleanGivenPathname, string cleanAnchorDirectory, out CyErr errors)
		{
			string targetName = cleanGivenPathname;
			errors = CyErr.OK;

			// An anchor shorter than two characters cannot be used, so the given name is returned
			// as is. In that case no macro expansion happens either.
			if (2 > cleanAnchorDirectory.Length)
			{ 
				return cleanGivenPathname;
			}

			// macro substitutions
			targetName = m_envVarRegExp.Replace(cleanGivenPathname, delegate(Match match)
			                                                        	{
			                                                        		string originalMatch = match.Value;
			                                                        		string result;
			                                                        		// An unknown macro is left in the text as written,
			                                                        		// instead of being replaced with nothing.
			                                                        		if (!m_backmaps.TryGetValue(originalMatch, out result))
			                                                        		{
			                                                        			result = originalMatch;
			                                                        		}
			                                                        		return result;

			                                                        	}

			);

			// prepending is simple
			string combined;
			errors = CyBasicPath.Combine(cleanAnchorDirectory, targetName, out combined);
			if (errors.IsNotOK)
			{
				return string.Empty;
			}
			// Relative segments are resolved before the full-path check, so the "." and ".."
			// segments never reach it.
			combined = RemoveRelativesFromCleanPath(combined);

			// all path correctness checks should be done here
			errors = CyBasicPath.GetFullPath(combined, out combined);
			if (errors.IsNotOK)
			{
				return string.Empty;
			}

			if (PlatformID.Unix == m_platform)
			{
				combined = combined.Replace(DOUBLE_DIR_SEPERATOR, DIR_SEPERATOR);
			}
			else
			{
				// On Windows every run of separators is collapsed, then one extra separator is put
				// back at the front. This keeps a UNC path's leading "\\" after the collapse.
				while (combined.Contains(DOUBLE_DIR_SEPERATOR))
				{
					combined = combined.Replace(DOUBLE_DIR_SEPERATOR, DIR_SEPERATOR);
				}

				if (combined.StartsWith(DIR_SEPERATOR))
				{
					// put one back
					combined = DIR_SEPERATOR + combined;
				}
			}

			// The result never ends with a separator, so a path with and without a trailing slash
			// produce the same string.
			combined = combined.TrimEnd(Path.DirectorySeparatorChar);

			return combined;
		}

		/**
		 *   cleanGivenPathname must not be empty.  The rest are all pretty much guaranteed safe.
		 *   
		 *   If anchorDirectory is empty, the name is presumed to be as short as it can be, so just return as is.
		 */
		private string CreatePersistentFromCleanNames(string cleanGivenPathname, string cleanAnchorDirectory)
		{
			return CreatePersistentFromCleanNames(cleanGivenPathname, cleanAnchorDirectory, true);
		}

		/**
		 *   cleanGivenPathname must not be empty.  The rest are all pretty much guaranteed safe.
		 *   
		 *   If anchorDirectory is empty, the name is presumed to be as short as it can be, so just return as is.
		 *   
		 *   If useMacros is false, we are currently generating hashcodes, so don't use any direct hash keys in our hash code.
		 */
		private string CreatePersistentFromCleanNames(string cleanGivenPathname, string cleanAnchorDirectory, bool useMacros)
		{
			string oldTargetName = cleanGivenPathname;

			// A name that is already relative, or that already contains a macro, is returned
			// unchanged. So is any name when there is no anchor.
			if ( 0 == cleanAnchorDirectory.Length 
				|| HasEnvVar( oldTargetName )
				|| ! IsRooted( oldTargetName ) )
			{
				return oldTargetName;
			}

			string targetName = RemoveRelativesFromCleanPath( oldTargetName );

			// Both the target and the anchor are back-mapped, so a folder under a macro on both
			// sides still compares as sharing a prefix.
			if (useMacros)
			{
				// do macro substitution before we decide whether the result is a relative or non-relative path.  Note that we
				// have to do this separately for the cleanGivenPathname so we can be sure to do every substitution, then do them again for
				//  the anchor's fullpath.  ( This way, we avoid raising collisions of macro names outside of the scope of the tested prefix. )
				DoBackMapping( ref targetName );
				DoBackMapping( ref cleanAnchorDirectory );
			}

			// the anchor must have at least a volume:\ plus one directory, otherwise targetname would be below the volume level of the hard-drive.
			int minimumComponentCount = ( BeginsWithDriveLetter( targetName ) ? 2 : 3 );

			// removed any trailing separators that may exist
			targetName = targetName.TrimEnd( Path.DirectorySeparatorChar );
			cleanAnchorDirectory = cleanAnchorDirectory.TrimEnd( Path.DirectorySeparatorChar );

			// iteratively trim the anchor until either we know anchor is a parent, or there are too few non-empty elements left in the anchor for the anchor to relevant anyway
			int componentCountInAnchor = cleanAnchorDirectory.Split( new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries ).GetLength( 0 );
			int numDirsToBackTrack = 0;
			bool anchorIsParentOfTarget = false;

			// Worked example: anchor "C:\a\b\c" and target "C:\a\x\f.txt". The anchor is trimmed
			// to "C:\a\b" and then to "C:\a", giving a backtrack of 2. After that "C:\a" is a
			// prefix followed by a separator. The result is "..\..\x\f.txt".
			do
			{
				if ( targetName.StartsWith( cleanAnchorDirectory, StringComparison.OrdinalIgnoreCase ) )
				{
					string postPrefixPortion = targetName.Remove( 0, cleanAnchorDirectory.Length );
					// A text prefix alone is not enough. "C:\ab" starts with "C:\a", but "C:\a" is
					// not its parent, so the next character must be a separator.
					bool targetContainsAlternateFolderWithCommonPrefix = ( 0 < postPrefixPortion.Length && Path.DirectorySeparatorChar != postPrefixPortion [ 0 ] );
					if (false == targetContainsAlternateFolderWithCommonPrefix)
					{
						anchorIsParentOfTarget = true;
						break;
					}
				}

				int lastSlashLocation = cleanAnchorDirectory.LastIndexOf( DIR_SEPERATOR );
				if (0 > lastSlashLocation)
				{
					break;
				}
				cleanAnchorDirectory = cleanAnchorDirectory.Remove( lastSlashLocation );
				--componentCountInAnchor;
				++numDirsToBackTrack;
			}
			while ( componentCountInAnchor >= minimumComponentCount );

			// If there is no shortcurt OR we just accidentally trimmed ourself down to the whole path
			// of the target...
			if ( 0 == string.Compare( cleanAnchorDirectory, cleanGivenPathname, StringComparison.OrdinalIgnoreCase ) )
			{
				anchorIsParentOfTarget = true;
			}
			
			if ( anchorIsParentOfTarget )
			{
				StringBuilder result = new StringBuilder( targetName );

				// remove anchor portion, should match up exactly.
				result.Remove( 0, cleanAnchorDirectory.Length ); 

				// remove any leading '\'
				while ( 0 < result.Length )
				{
					if ( Path.DirectorySeparatorChar == result[ 0 ] )
					{
						result.Remove( 0, 1 );
					}
					else
					{
						break;
					}
				}

				// When there is no backtrack, the path is marked explicitly as relative with ".\".
				if (0 == numDirsToBackTrack)
				{
					// the difference between '.' and '..'
					result.Insert(0, Path.DirectorySeparatorChar); 
					result.Insert(0, '.' );
				}
				else
				{
					// prepend indicated one or more ".."'s
					for (int x = 0; x < numDirsToBackTrack; ++x)
					{
						result.Insert( 0, Path.DirectorySeparatorChar );
						result.Insert( 0, ".." );
					}
				}

				// remove any trailing '\'
				while ( 0 < result.Length )
				{
					if ( Path.DirectorySeparatorChar == result[ result.Length - 1 ] )
					{
						result.Remove( result.Length - 1, 1 );
					}
					else
					{
						break;
					}
				}

				return result.ToString();
			}
			
			// No usable common parent was found, so the rooted, back-mapped target is returned.
			return targetName;
		}

		public string CreatePersistent(string givenPathname, string anchorDirectory)
		{
			return this.CreatePersistent(givenPathname, anchorDirectory, true);
		}

		public string CreatePersistent(string givenPathname, string anchorDirectory, bool useMacros)
		{
			string cleanGivenPathname = MakeSlashesUniform(givenPathname).Trim();
			string cleanAnchorDirectory = MakeSlashesUniform(anchorDirectory).Trim();

			return CreatePersistentFromCleanNames(cleanGivenPathname, cleanAnchorDirectory, useMacros);
		}

		/// <summary>
		/// Examine path and return a persistent version suitable for putting into a zip file.
		/// </summary>
		/// <param name="givenPathname"></param>
		/// <param name="anchorDirectory"></param>
		/// <returns></returns>
		public string CreateForZipArchive(string givenPathname, string anchorDirectory)
		{
			string zipEntryName = this.CreatePersistent(givenPathname, anchorDirectory);

			// The zip library's cleaning gives forward slashes and no root. The leading run of '.'
			// and '/' characters is then removed, so "./x/f" and "../../x/f" both become "x/f".
			zipEntryName = ZipEntry.CleanName(zipEntryName);
			// did renamed path resolve to relative?
			while (zipEntryName.Length > 0 && (zipEntryName[0] == '.' || zipEntryName[0] == '/'))
			{
				zipEntryName = zipEntryName.Substring(1);
			}
			return zipEntryName;
		}

		/// <summary>
		/// Converts slashes to platform standard.  On Windows: backslash is changed to forward slash where necessary, double slashes
		/// greater than two in a row are converted to backslashes, except for a leading double-backslash.
		/// In all cases, double separator characters greater than two in a row s~hould be converted to a single character.
		/// Leading double-backslashes are left alone.
		/// Leading double-forward-slashes, however: if the platform is not currently a version of Unix, then the are changed to
		/// a single double-backslash.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string MakeSlashesUniform(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return path;
			}

			// Runs of separators collapse to one, after both slash kinds are turned into the
			// native one.
			string doubleent = DIR_SEPERATOR + DIR_SEPERATOR;
			string result = path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

			while (result.Contains(doubleent))
				result = result.Replace(doubleent, DIR_SEPERATOR);

			// The original input is checked here, because the collapse above has already removed
			// the double slash. Outside Unix a leading "//" or "\\" is restored as "\\" so that
			// UNC paths survive, for example "//srv/share" becomes "\\srv\share".
			if (path.StartsWith("//") || path.StartsWith(doubleent))
			{
				if (PlatformID.Unix != System.Environment.OSVersion.Platform 
					&& result.StartsWith(DIR_SEPERATOR))
				{
					result = DIR_SEPERATOR + result;
				}
			}
			return result;
		}

		/// <summary>
		/// Shorten paths to preffered length removing not important pieces from the middle of the path
		/// </summary>
		/// <param name="path"></param>
		/// <param name="preferredCharacterCount"></param>
		/// <returns></returns>
		public static string ShortenPath(string path, int preferredCharacterCount)
		{
			// The result keeps the root and the file name, then adds folders from the file end
			// while they fit. Everything removed is shown as "...".
			if (path.Length <= preferredCharacterCount)
			{
				return path;
			}

			string shorterPath = path;
			// get original path parts add them to number of characters 
			// and add some more as a margin, so we can close them back in
			// creation of new path.
			int neededPathLength = 0;
			CyErr err;
			string originalRoot = GetPathRoot(shorterPath, out err);
			string originalFileName = Path.GetFileName(shorterPath);
			neededPathLength += originalRoot.Length + originalFileName.Length + 1; // +1 for slash between 
			// Example: for root "C:\" and file "f.txt" the base need is 3 + 5 + 1 + 3 = 12. With a
			// preferred count of 20, only folders totalling up to 8 characters, counting one
			// separator each, are added back.
			neededPathLength += 3; // +3 for three dots in elipsis

			// check again for having trailing slash in path
			if (!originalRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				// account for that missing slash
				neededPathLength++;
			}

			// When the root and file name alone do not fit, the result is root\...\file. That
			// result may still be longer than the preferred count.
			if (neededPathLength >= preferredCharacterCount)
			{
				return Path.Combine(Path.Combine(originalRoot, "..."), originalFileName);
			}

			// take out root and filename from the path we are going to change
			// and create a new path to return, reinserting them later
			shorterPath = shorterPath.Remove(shorterPath.IndexOf(originalFileName), originalFileName.Length);
			shorterPath = shorterPath.Remove(0, originalRoot.Length);
			string[] shorterPathParts = shorterPath.Split(Path.DirectorySeparatorChar);
			string newPath = originalFileName;

			for (int i = shorterPathParts.Length - 1; i >= 0; --i)
			{
				// need for both checks because at the beggining of the cycle it may happen
				// that filename is exactly the size we need path to be - and empty still
				// left in paths.
				if (!String.IsNullOrEmpty(shorterPathParts[i]))
				{
					// Folders are added from the innermost outward. Adding stops at the first
					// folder that would go over the preferred count, even if a shorter folder
					// further out would still fit.
					if ((neededPathLength + shorterPathParts[i].Length + 1) > preferredCharacterCount)
					{
						break;
					}

					newPath = Path.Combine(shorterPathParts[i], newPath);
					neededPathLength += shorterPathParts[i].Length + 1;
				}
			}

			newPath = Path.Combine("...", newPath);
			newPath = Path.Combine(originalRoot, newPath);
			return newPath;
		}

		public static string GetDirectoryName(string path, out CyErr err)
		{
			err = CyErr.OK;
			string returnVal = string.Empty;
			try
			{
				returnVal = Path.GetDirectoryName( path );
			}
			catch (Exception e)
			{
				err = new CyErr( e );
			}
			return returnVal;
		}

		public static string GetFileName(string path, out CyErr err)
		{
			err = CyErr.OK;
			string returnVal = string.Empty;
			try
			{
				returnVal = Path.GetFileName( path );
			}
			catch ( Exception e )
			{
				err = new CyErr( e );
			}
			return returnVal;
		}

		public static string GetPathRoot(string path, out CyErr err)
		{
			err = CyErr.OK;
			string returnVal = string.Empty;

			PlatformID platform = System.Environment.OSVersion.Platform;
			switch (platform)
			{
				case PlatformID.Win32S:
				case PlatformID.Win32Windows:
				case PlatformID.Win32NT:
				case PlatformID.WinCE:
				case PlatformID.Xbox:
					// Look for leading volume label colon test for (b)ackslash, fa(l)seslash, or forward(s)lash
					if ( path.Length >= 3 
						&& path[ 1 ] == ':' 
						&& ((path[ 0 ] >= 'A' && path[ 0 ] <= 'Z') || (path[ 0 ] >= 'a' && path[ 0 ] <= 'z'))
						&& (path[ 2 ] == Path.DirectorySeparatorChar || path[ 2 ] == Path.AltDirectorySeparatorChar))
					{
						return path.Substring( 0, 3 );
					}
					break;
				default:
					if (path.Length >= 1
						&& ( path[ 0 ] == Path.DirectorySeparatorChar || path[0] == Path.AltDirectorySeparatorChar) )
					{
						// On non-Windows platforms any leading slash gives the single native
						// separator as the root.
						return DIR_SEPERATOR;
					}
					break;
			}

			try
			{
				// The input is cut to MAX_DIR_LENGTH characters before Path.GetPathRoot, because
				// only the start of the path matters for the root.
				if ( path.Length > MAX_DIR_LENGTH )
				{
					path = path.Substring( 0, MAX_DIR_LENGTH );
				}
				returnVal = Path.GetPathRoot( path );
			}
			catch (Exception e)
			{
				err = new CyErr( e );
			}
			return returnVal;
		}

		public static bool HasEnvVar(string path)
		{
			return (m_envVarRegExp.IsMatch(path));
		}

		/// <summary>
		/// removes dot sequences and the extraneous directory part that precedes them.
		/// Checker sample:
		///  path             ->  result
		///
		/// ".."               ->  ".."     ?!  what the heck?
		/// "foo/bar"          ->  "foo/bar"
		/// "foo/.."           ->  ""
		/// "foo/./"           ->  "foo/"
		/// "foo/../blah"      ->  "blah"
		/// "foo/../blah/foo"  ->  "blah/foo"           Not: foo/blah/foo
		/// and various traversals too
		/// Garbage in, garbage out.
		/// </summary>
		/// <param name="absolute"></param>
		/// <returns></returns>
		public static string RemoveRelatives(string absolute)
		{
			if (string.IsNullOrEmpty(absolute))
			{
				return absolute;
			}

			string cleanAbsolute = MakeSlashesUniform(absolute).Trim();

			return RemoveRelativesFromCleanPath(cleanAbsolute);
		}

		private static string RemoveRelativesFromCleanPath(string cleanAbsolute)
		{
			if ( string.IsNullOrEmpty( cleanAbsolute ) || ! HasRelative( cleanAbsolute ) )
			{
				return cleanAbsolute;
			}

			CyErr err;
			string[] clumps = cleanAbsolute.Split( Path.DirectorySeparatorChar );
			// A path that starts with ".." has no parent to resolve against, so it is returned
			// unchanged.
			if ( clumps[ 0 ] == ".." )
			{
				return cleanAbsolute;
			}

			for ( int x = 0; x < clumps.Length; ++x )
			{
				// if part of relative
				if ( clumps[ x ] == "." )
				{
					// skip this part, don't append to path
					clumps[ x ] = null;
				}
				else if ( clumps[ x ] == ".." )
				{
					// skip this part and previous part, don't append to paath
					clumps[ x ] = null;

					// ..\ relative will remove previous directory, to do this we search
					// the array backwards from this position and we remove first filled position.
					// only one element will be removed by one ..\ but it can be chained
					int y;
					// Each ".." removes the nearest earlier segment that is still present, so
					// chained ".." segments each remove a different folder.
					for ( y = x - 1; y >= 0; --y )
					{
						if (clumps[y] != null)
						{
							break;
						}
					}

					if ( y >= 0 )
					{
						clumps[ y ] = null;
					}
				}
			}

			StringBuilder result = new StringBuilder();

			// reassamble string
			for ( int x = 0; x < clumps.Length; x++ )
			{
				// The last segment is always appended, with no separator after it. A null segment
				// appends nothing, so a path ending in "." or ".." leaves a trailing separator.
				if ( x == clumps.Length - 1 )
				{
					result.Append( clumps [ x ] );
					break;
				}

				if ( clumps [ x ] != null )
				{
					result.Append( clumps [ x ] );
					result.Append( Path.DirectorySeparatorChar );
				}
			}

			string newPath = result.ToString();

			string root = GetPathRoot( newPath, out err );
			
			// If resolving removed the root, for example "C:\.." becomes an empty string, the root
			// of the original path is put back in front.
			if ( string.IsNullOrEmpty( root ) )
			{
				string rootTheRoot = GetPathRoot( cleanAbsolute, out err );

				newPath = Path.Combine( rootTheRoot, newPath );
			}

			return newPath;
		}

		/// <summary>
		/// Compares paths for chars with upper/lover/ and forward slashes replaced 
		/// with backslashes and removes relative paths . and .. from paths
		/// </summary>
		/// <param name="path1"></param>
		/// <param name="path2"></param>
		/// <returns></returns>
		public static bool ArePathsTheSame(string path1, string path2)
		{
			string cleanPath1 = MakeSlashesUniform(path1).Trim();
			string cleanPath2 = MakeSlashesUniform(path2).Trim();

			cleanPath1 = RemoveRelativesFromCleanPath(cleanPath1);
			cleanPath2 = RemoveRelativesFromCleanPath(cleanPath2);

			// The comparison ignores case and does not touch the disk. Trailing separators are not
			// removed, so "C:\a" and "C:\a\" compare as different.
			return cleanPath1.Equals(cleanPath2, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Compares paths for chars with upper/lover/ and forward slashes replaced 
		/// with backslashes and removes relative paths . and .. .
		/// getLongNames -  file long names is used for comparison, 
		/// useful when paths can contain names in 8.3 convention or contains short features
		/// </summary>
		/// <param name="path1"></param>
		/// <param name="path2"></param>
		/// <param name="getLongNames"></param>
		/// <returns></returns>
		public static bool ArePathsTheSame(string path1, string path2, bool getLongNames)
		{
			if ( getLongNames )
			{
				string longPath1 = GetLongPathName( path1 );
				string longPath2 = GetLongPathName( path2 );
				// An empty result means the file does not exist or no long name is available. In
				// that case the path as given is compared instead.
				if ( string.Empty != longPath1 )
				{
					path1 = longPath1;
				}
				if ( string.Empty != longPath2 )
				{
					path2 = longPath2;
				}
			}

			return ArePathsTheSame( path1, path2 );
		}


		/// <summary>
		/// check filename in given lcoation, if name with has existing contiues with next increment
		/// </summary>
		/// <param name="location">location to search name in</param>
		/// <param name="nameTemplate">template in format something### to make up</param>
		/// <param name="startIdx">index to start from - 1 is the deafult</param>
		/// <param name="name">name output</param>
		/// <returns>CyErr.Ok or error explanation</returns>
		public static CyErr FindFirstAvailable(string location, string nameTemplate, string extension, int startIdx, out string name)
		{
			const int c_maximumTriesWithinDir = 500000;

			if (!nameTemplate.Contains("#"))
			{
				name = nameTemplate;
				return new CyErr("Invalid format of Name Template");
			}

			Dictionary<string, string> allEntryNamesInDir;
			try
			{
				allEntryNamesInDir = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (string entryName in Directory.GetFileSystemEntries(location))
				{
					allEntryNamesInDir[entryName] = null;
				}

				int idx;
				string found = null;
				// The format "{0:00}" pads to at least two digits: 3 gives "03" and 123 gives
				// "123". Every '#' in the template gets the same number.
				for (idx = startIdx; idx < c_maximumTriesWithinDir; ++idx)
				{
					found = nameTemplate.Replace( "#", String.Format( "{0:00}", idx ) );
					// Entries are keyed by full path without case, so "Sheet03.txt" counts as
					// taken when "SHEET03.TXT" exists.
					if ( ! allEntryNamesInDir.ContainsKey( Path.Combine( location, found + extension ) ) )
					{
						name = found;
						return CyErr.Ok;
					}
				}
			}
			catch (DirectoryNotFoundException)
			{
				// A missing folder holds no names, so the first index is free and the result is
				// reported as Ok.
				name = nameTemplate.Replace("#", String.Format("{0:00}", startIdx));
				return CyErr.Ok;
			}
			catch ( Exception e )
			{
				name = nameTemplate;
				return new CyErr( e );
			}
			
			name = nameTemplate;
			return new CyErr( "500000 attempts were made, name could not be found" );
		}

		#endregion

		public static string EscapeApostropheChar(string path)
		{
			string result = string.Empty;
			for (int i = 0; i < path.Length; ++i)
			{
				if (path[i] == '\'')
				{
					result += "\\";
					result += "'";
				}
				else
				{
					result += path[i];
				}
			}
			return result;
		}

		private void DoBackMapping(ref string path)
		{
			path = MakeSlashesUniform(path);

			foreach (KeyValuePair<string,string> kvp in m_backmaps)
			{
				// A macro whose value is not rooted is applied without checking the prefix. The
				// first value length of the path is then replaced by the macro name.
				if ( ! IsRooted( kvp.Value )
					 || path.StartsWith( kvp.Value, StringComparison.OrdinalIgnoreCase ) )
				{
					path = kvp.Key + path.Substring( kvp.Value.Length );					
				}
			}
		}

		/// <summary>
		/// Needs a letter, a colon and a separator of either kind, for example "C:\" or "c:/".
		/// </summary>
		private static bool BeginsWithDriveLetter(string path)
		{
			if (3 > path.Length)
			{
				return false;
			}

			return ( ( 'a' <= path[ 0 ] && path[ 0 ] <= 'z' ) || ( 'A' <= path[ 0 ] && path[ 0 ] <= 'Z' ) )
				&& ( ':' == path[ 1 ] )
				&& ( Path.DirectorySeparatorChar == path[ 2 ] || Path.AltDirectorySeparatorChar == path[ 2 ] );
		}

		public static bool IsRooted(string path)
		{
			PlatformID platform = System.Environment.OSVersion.Platform;
			if (PlatformID.Unix == platform)
			{
				return (path.Length >= 1 && path[ 0 ] == '/');
			}
			else
			{
				// On Windows a rooted path needs at least three characters: "\\" followed by
				// something, or a drive letter, colon and separator.
				if (3 > path.Length)
				{
					return false;
				}
				// Look for leading backslashes
				if (path[0] == '\\' && path[1] == '\\')
				{
					return true;
				}
				return BeginsWithDriveLetter(path);
			}
		}

		private static bool HasRelative(string path)
		{
			return(m_relativePattern.IsMatch(path));
		}

	}

}
