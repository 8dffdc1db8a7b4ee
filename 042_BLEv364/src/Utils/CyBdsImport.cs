/*
 * Imports a profile from a set of XML files that the user picks through an open-file dialog.
 * LoadBdsObjects reads every XML file in the folders named by CyBdsExport.BdsProfileDirs, which
 * sit beside the chosen file's folder, strips some tags from each and deserializes it; the object
 * read from the chosen file becomes the selected object. ImportProfile merges the loaded objects
 * over a copy of CyProfileData.BleObjects and builds a CyProfileExt from the selected profile.
 * AdaptImportedProfile then renames unknown string IDs to custom ones and removes repeated generic
 * access and generic attribute services. It returns null on cancel, on a selection that is not a
 * profile, or when the build throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using BLE_v3_64.Profiles;

namespace BLE_v3_64.Utils
{
	public static class CyBdsImport
	{
		public static CyProfileExt ImportProfile()
		{
			ICyBaseBleObject selectedProfileItem;
			var list = LoadBdsObjects(out selectedProfileItem);
			if (selectedProfileItem == null)
			{
				return null;
			}

			// Working on a copy leaves CyProfileData.BleObjects unchanged. A loaded object is
			// added when its type is new, but it replaces an existing entry only when that type is
			// a custom ID, so a built-in definition is never replaced by an imported one.
			var combinedBleObjects = new Dictionary<string, ICyBaseBleObject>(CyProfileData.BleObjects);
			for (var index = 0; index < list.Count; index++)
			{
				var serializedItem = list[index];

				if (!combinedBleObjects.ContainsKey(serializedItem.type))
				{
					combinedBleObjects.Add(serializedItem.type, serializedItem);
				}
				else if (CyProfileData.IsCustomBleObjectStringID(serializedItem.type))
				{
					combinedBleObjects[serializedItem.type] = serializedItem;
				}
			}

			CyProfileExt profile = null;
			if (selectedProfileItem is CyProfile)
			{
				try
				{
					profile = new CyProfileExt(selectedProfileItem as CyProfile, combinedBleObjects);
					// Validation uses the built-in objects, not the merged ones, so an ID that
					// only the imported files define is renamed to the custom ID of its kind.
					AdaptImportedProfile(profile, CyProfileData.BleObjects);
				}
				catch (Exception)
				{
					profile = null;
					MessageBox.Show(ResourceGen.MsgLoadBdsConfigError, ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			return profile;
		}

		public static List<ICyBaseBleObject> LoadBdsObjects(out ICyBaseBleObject selectedObject)
		{
			var bleObjectList = new List<ICyBaseBleObject>();

			selectedObject = null;

			using (var dlg = new OpenFileDialog())
			{
				dlg.Title = ResourceGen.LoadDialogHeader;
				
				dlg.FileName = string.Empty;
				dlg.CheckFileExists = true;
				dlg.CheckPathExists = true;

				dlg.DefaultExt = ".xml";
				dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
				dlg.FilterIndex = 1;
				dlg.RestoreDirectory = true;

				dlg.Multiselect = false;

				var result = dlg.ShowDialog();

				if (result == DialogResult.OK)
				{
					// contains any selection so file exists
					var activeFilePath = dlg.FileName;
					var baseDir = Path.GetDirectoryName(activeFilePath);
					// Choosing A/B/x.xml makes this A, and A/<dir> is scanned for each entry of
					// BdsProfileDirs.
					var profileLocalFolderPath = Path.GetDirectoryName(baseDir);

					// for each sub folder load values
					for (var typeIndex = 0; typeIndex < CyBdsExport.BdsProfileDirs.Length; typeIndex++)
					{
						var dirType = CyBdsExport.BdsProfileDirs[typeIndex];
						var dirPath = Path.Combine(profileLocalFolderPath, dirType);

						if (Directory.Exists(dirPath))
						{
							var files = Directory.GetFiles(dirPath, "*.xml", SearchOption.TopDirectoryOnly);
							// The folder's index in BdsProfileDirs is cast to the object kind, so
							// index i must be the CyEBleOblectType value i.
							var itemType = (CyEBleOblectType)typeIndex;

							for (var fileIndex = 0; fileIndex < files.Length; fileIndex++)
							{
								var serializedStr = CyImportExport.ReadFile(files[fileIndex]);
								serializedStr = RemoveNonCompatibleTags(serializedStr);

								ICyBaseBleObject newBleObjectItem;
								switch (itemType)
								{
									case CyEBleOblectType.PROFILE:
										newBleObjectItem = CyUtils.Deserialize<CyProfile>(serializedStr);
										break;
									case CyEBleOblectType.SERVICE:
										newBleObjectItem = CyUtils.Deserialize<CyService>(serializedStr);
										break;
									case CyEBleOblectType.CHARACTERISTIC:
										newBleObjectItem = CyUtils.Deserialize<CyCharacteristic>(serializedStr);
										break;
									case CyEBleOblectType.DESCRIPTOR:
										newBleObjectItem = CyUtils.Deserialize<CyDescriptor>(serializedStr);
										break;
									default:
										newBleObjectItem = null;
										break;
								}

								if (newBleObjectItem == null)
								{
									MessageBox.Show(string.Format(ResourceGen.MsgLoadBdsFileError, files[fileIndex]), ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
								else
								{
									bleObjectList.Add(newBleObjectItem);
									// The selected object is set only when the chosen file is one
									// of the scanned files; otherwise it stays null and
									// ImportProfile returns null.
									if (files[fileIndex] == activeFilePath)
									{
										selectedObject = newBleObjectItem;
									}
								}
							}
						}
						else if (!Directory.Exists(dirPath) && typeIndex == (int)CyEBleOblectType.PROFILE)
						{
							// Only a missing profile folder raises a warning; other missing
							// folders are skipped without notice.
							MessageBox.Show(
								string.Format(ResourceGen.MsgLoadBdsProfileFolderNotExists, Path.GetFileName(dirPath)),
								ResourceGen.WarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
				}
			}

			return bleObjectList;
		}

		private static string RemoveNonCompatibleTags(string serializedStr)
		{
			var headerFooterNonCompatibleTags = new string[]
			{
				"<p>", "</p>",
				"<br>", "</br>",
				"<h>", "</h>",
				"<b>", "</b>",
			};

			for (var index = 0; index < headerFooterNonCompatibleTags.Length; index++)
			{
				serializedStr = serializedStr.Replace(headerFooterNonCompatibleTags[index], string.Empty);
			}

			// The non-greedy match removes each comment on its own. Without Singleline, '.' does
			// not match a newline, so a comment that spans lines is left in place.
			serializedStr = Regex.Replace(serializedStr, "<!--.+?-->", string.Empty);

			return serializedStr;
		}

		private static void AdaptImportedProfile(CyProfileExt profile, Dictionary<string, ICyBaseBleObject> bleObjects)
		{
			ValidateExternalStringID(profile, bleObjects);
			RemoveDuplicatedService(profile, "org.bluetooth.service.generic_access", CyEGattRole.SERVER);
			RemoveDuplicatedService(profile, "org.bluetooth.service.generic_access", CyEGattRole.CLIENT);
			RemoveDuplicatedService(profile, "org.bluetooth.service.generic_attribute", CyEGattRole.SERVER);
			RemoveDuplicatedService(profile, "org.bluetooth.service.generic_attribute", CyEGattRole.CLIENT);
		}

		private static void RemoveDuplicatedService(
			CyProfileExt profile, string serviceID, CyEGattRole gattRole)
		{
			var gasServerCount = profile.GetAllServices(gattRole, false);		
			// The first matching service is kept and each later one is removed from its parent's
			// nodes. For example, with three matches, the first stays and the second and third are
			// removed.
			if (gasServerCount.Count(x => x.StringID == serviceID) > 1)
			{
				var counter = 0;
				for (var index = 0; index < gasServerCount.Count; index++)
				{
					var profileExt = gasServerCount[index];
					if (profileExt.StringID == serviceID)
					{
						counter++;
						if (counter > 1)
						{
							profileExt.Parent.Nodes.Remove(profileExt);
						}
					}
				}
			}
		}

		/// <summary>
		/// Recurses depth-first through all nodes. An item with an empty ID keeps it but its
		/// children are still checked, and an unknown ID on an item of any other type is left as it
		/// is.
		/// </summary>
		private static void ValidateExternalStringID(CyProfileTreeItem item, Dictionary<string, ICyBaseBleObject> bleObjects)
		{
			if (!string.IsNullOrEmpty(item.StringID) && !bleObjects.ContainsKey(item.StringID))
			{
				if (item is CyProfileExt)
				{
					item.StringID = "org.bluetooth.profile.custom";
				}
				else if (item is CyServiceExt)
				{
					item.StringID = "org.bluetooth.service.custom";
				}
				else if (item is CyCharacteristicExt)
				{
					item.StringID = "org.bluetooth.characteristic.custom";
				}
				else if (item is CyDescriptorExt)
				{
					item.StringID = "org.bluetooth.descriptor.custom";
				}
			}

			for (var index = 0; index < item.Nodes.Count; index++)
			{
				ValidateExternalStringID(item.Nodes[index], bleObjects);
			}
		}
	}
}
