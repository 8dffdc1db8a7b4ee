/*
 * Exports a profile tree as BDS XML files, one per distinct type string, sorted into per-kind
 * folders under a folder the user picks. Save runs four steps in a fixed order. First, custom
 * string IDs that repeat in the tree get new names keyed by node ID. Next, the tree is walked
 * depth-first and each profile, service, characteristic and descriptor node becomes its BDS object
 * with those renames applied. Then the objects are serialized and de-duplicated by type, and the
 * results are written to disk. The rename map must exist before conversion, because every
 * converter reads it to fill type fields and references.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;
using System.IO;

using BLE_v3_10;
using BLE_v3_10.Profiles;

namespace BLE_v3_10.Utils
{
	public static class CyBdsExport
	{
		/// <summary>
		/// Nothing is written if the folder dialog is cancelled, but the rename, conversion and
		/// serialization steps still run first.
		/// </summary>
		public static void Save(CyProfileExt profile)
		{
			// Maps node ID to a replacement type string for each custom object whose StringID
			// already appeared earlier in the tree.
			var changedStringIDs = MakeUniqueStringID(profile);

			var items = new List<ICyBaseBleObject>();
			ConvertFullProfile(profile, changedStringIDs, items);

			var serializedItemsDicts = PrepareToFileExport(items);

			SaveBdsObjectList(serializedItemsDicts);
		}

		/// <summary>
		/// Returns one inner dictionary for every enum value, each possibly empty, keyed by type
		/// string and holding the XML text. Only the first object with a given type string is
		/// serialized; later ones are skipped even if they are of another kind, because the seen
		/// list is shared across kinds. The kind comes from looking up the type string with
		/// CyProfileData.GetBleObjectType, not from the object's runtime class, and the switch
		/// casts according to that lookup.
		/// </summary>
		private static Dictionary<CyEBleOblectType, Dictionary<string, string>> PrepareToFileExport(List<ICyBaseBleObject> items)
		{
			var serializedItemsDict = new Dictionary<CyEBleOblectType, Dictionary<string, string>>();
			// Pre-filling every kind means the Add further down never meets a missing key.
			foreach (CyEBleOblectType bleObjectTypeItem in Enum.GetValues(typeof(CyEBleOblectType)))
			{
				serializedItemsDict.Add(bleObjectTypeItem, new Dictionary<string, string>());
			}

			var serializedStringIDs = new List<string>();
			for (var index = 0; index < items.Count; index++)
			{
				var item = items[index];

				if (!serializedStringIDs.Contains(item.type))
				{
					serializedStringIDs.Add(item.type);
					var serializedItem = string.Empty;
					var originalItemType = CyProfileData.GetBleObjectType(item.type);
					switch (originalItemType)
					{
						case CyEBleOblectType.PROFILE:
							serializedItem = CyUtils.Serialize(item as CyProfile, CyProfileData.SerializerCyProfile);
							break;
						case CyEBleOblectType.SERVICE:
							serializedItem = CyUtils.Serialize(item as CyService, CyProfileData.SerializerCyService);
							break;
						case CyEBleOblectType.CHARACTERISTIC:
							serializedItem = CyUtils.Serialize(item as CyCharacteristic, CyProfileData.SerializerCyCharacteristic);
							break;
						case CyEBleOblectType.DESCRIPTOR:
							serializedItem = CyUtils.Serialize(item as CyDescriptor, CyProfileData.SerializerCyDescriptor);
							break;
					}

					// A kind outside the four cases, or a null or empty serialization result,
					// leaves nothing to write for that type.
					if (!string.IsNullOrEmpty(serializedItem))
					{
						serializedItemsDict[originalItemType].Add(item.type, serializedItem);
					}
				}
			}

			return serializedItemsDict;
		}

		/// <summary>
		/// Pre-order depth-first walk: a node's object is appended before its children's, so the
		/// profile comes first in the list. Nodes matching none of the four types add nothing, but
		/// their children are still visited.
		/// </summary>
		private static void ConvertFullProfile(CyProfileTreeItem profileTreeItem, Dictionary<int, string> changedStringIDs, List<ICyBaseBleObject> convertedItems)
		{
			if (profileTreeItem is CyProfileExt)
			{
				convertedItems.Add(ConvertToBdsFormat(profileTreeItem as CyProfileExt, changedStringIDs));
			}
			else if (profileTreeItem is CyServiceExt)
			{
				convertedItems.Add(ConvertToBdsFormat(profileTreeItem as CyServiceExt, changedStringIDs));
			}
			else if (profileTreeItem is CyCharacteristicExt)
			{
				convertedItems.Add(ConvertToBdsFormat(profileTreeItem as CyCharacteristicExt, changedStringIDs));
			}
			else if (profileTreeItem is CyDescriptorExt)
			{
				convertedItems.Add(ConvertToBdsFormat(profileTreeItem as CyDescriptorExt, changedStringIDs));
			}

			for (var index = 0; index < profileTreeItem.Nodes.Count; index++)
			{
				var subItem = profileTreeItem.Nodes[index];
				ConvertFullProfile(subItem, changedStringIDs, convertedItems);
			}
		}

		/// <summary>
		/// Type is first set to the raw StringID and then overwritten by AssignStringID, which uses
		/// the rename map when the node ID is in it.
		/// </summary>
		private static void AssignBaseProperties(CyProfileTreeItem inputItem, ICyBaseBleObject outputItem, Dictionary<int, string> changedStringIDs)
		{
			outputItem.name = inputItem.DisplayName;
			outputItem.type = inputItem.StringID;
			outputItem.uuid = inputItem.GetUUID(inputItem.UUIDLength);

			AssignStringID(inputItem, outputItem, changedStringIDs);
		}

		private static void AssignStringID(CyProfileTreeItem inputItem, ICyBaseBleObject outputItem, Dictionary<int, string> changedStringIDs)
		{
			if (changedStringIDs.ContainsKey(inputItem.ID))
			{
				outputItem.type = changedStringIDs[inputItem.ID];
			}
			else
			{
				outputItem.type = inputItem.StringID;
			}
		}

		#region Convert to BDS format
		/// <summary>
		/// Builds the profile document with one role entry per child role node, each listing its
		/// child services by their possibly renamed type. A server role gets Service entries with
		/// declaration and requirement; any other GATT role gets Client entries with requirement
		/// only.
		/// </summary>
		private static CyProfile ConvertToBdsFormat(CyProfileExt profileExt, Dictionary<int, string> changedStringIDs)
		{
			var profile = new CyProfile();

			AssignBaseProperties(profileExt, profile, changedStringIDs);

			// There are always at least two role slots. With one child role, the second slot is
			// filled with an empty role below; with no roles, both slots stay null; with three
			// roles, the array has three entries.
			profile.Role = new CyProfileRole[Math.Max(profileExt.Nodes.Count, 2)];

			for (var roleIndex = 0; roleIndex < profileExt.Nodes.Count; roleIndex++)
			{
				// The code expects every profile child to be a role node and every role child to
				// be a service node; a node of another type gives null from the as cast.
				var roleExt = profileExt.Nodes[roleIndex] as CyProfileRoleExt;
				var role = new CyProfileRole();

				role.name = roleExt.DisplayName;

				if (roleExt.GetGattRoleType() == CyEGattRole.SERVER)
				{
					role.Service = new CyProfileRoleServiceBase[roleExt.Nodes.Count];
					for (var serviceIndex = 0; serviceIndex < roleExt.Nodes.Count; serviceIndex++)
					{
						var serviceExt = roleExt.Nodes[serviceIndex] as CyServiceExt;
						var service = new CyProfileRoleServiceBase();

						service.type = serviceExt.StringID;
						if (changedStringIDs.ContainsKey(serviceExt.ID))
						{
							service.type = changedStringIDs[serviceExt.ID];
						}

						service.Declaration = serviceExt.Declaration;
						service.Requirement = serviceExt.GetRequirement();

						role.Service[serviceIndex] = service;
					}
				}
				else
				{
					role.Client = new CyProfileRoleClientBase[roleExt.Nodes.Count];
					for (var serviceIndex = 0; serviceIndex < roleExt.Nodes.Count; serviceIndex++)
					{
						var serviceExt = roleExt.Nodes[serviceIndex] as CyServiceExt;
						var client = new CyProfileRoleClientBase();

						client.type = serviceExt.StringID;
						if (changedStringIDs.ContainsKey(serviceExt.ID))
						{
							client.type = changedStringIDs[serviceExt.ID];
						}

						client.Requirement = serviceExt.GetRequirement();

						role.Client[serviceIndex] = client;
					}
				}

				profile.Role[roleIndex] = role;
			}

			if (profileExt.Nodes.Count == 1)
			{
				profile.Role[1] = new CyProfileRole();
			}

			return profile;
		}

		/// <summary>
		/// Service documents carry only summaries of their characteristics and descriptors: name,
		/// type reference, requirement and property requirements. Field layouts go into the
		/// separate characteristic and descriptor documents.
		/// </summary>
		private static CyService ConvertToBdsFormat(CyServiceExt serviceExt, Dictionary<int, string> changedStringIDs)
		{
			var service = new CyService();

			AssignBaseProperties(serviceExt, service, changedStringIDs);

			service.Characteristics = new CyServiceCharacteristicsCharacteristic[serviceExt.Nodes.Count];
			for (var characteristicIndex = 0; characteristicIndex < serviceExt.Nodes.Count; characteristicIndex++)
			{
				var characteristic = new CyServiceCharacteristicsCharacteristic();

				var characteristicExt = serviceExt.Nodes[characteristicIndex] as CyCharacteristicExt;
				characteristic.name = characteristicExt.Name;
				characteristic.type = characteristicExt.StringID;
				if (changedStringIDs.ContainsKey(characteristicExt.ID))
				{
					characteristic.type = changedStringIDs[characteristicExt.ID];
				}
				characteristic.Requirement = characteristicExt.GetRequirement();

				// Properties is always a one-element array whose single entry holds all nine
				// property flags.
				characteristic.Properties = new CyServiceCharacteristicPropertiesBase[1];
				var properties = new CyServiceCharacteristicPropertiesBase();
				characteristic.Properties[0] = properties;

				properties.Broadcast = GetPropertyValue(characteristicExt.Properties, CyECharacteristicProperties.BROADCAST);
				properties.Read = GetPropertyValue(characteristicExt.Properties, CyECharacteristicProperties.READ);
				properties.Write = GetPropertyValue(characteristicExt.Properties, CyECharacteristicProperties.WRITE);
				properties.WriteWithoutResponse = GetPropertyValue(characteristicExt.Properties, CyECharacteristicProperties.WRITE_WITHOUT_RESPONSE);
				properties.Notify = GetPropertyValue(characteristicExt.Properties, CyECharacteristicProperties.NOTIFY);
				properties.Indicate = GetPropertyValue(characteristicExt.Properties, CyECharacteristicProperties.INDICATE);
				properties.SignedWrite = GetPropertyValue(characteristicExt.Properties, CyECharacteristicProperties.AUTHENTICATED_SIGNED_WRITES);
				properties.ReliableWrite = GetPropertyValue(characteristicExt.Properties, CyECharacteristicProperties.RELIABLE_WRITE);
				properties.WritableAuxiliaries = GetPropertyValue(characteristicExt.Properties, CyECharacteristicProperties.WRITABLE_AUXILIARIES);

				// Descriptors stays null when the characteristic has no descriptor children.
				if (characteristicExt.Nodes.Count > 0)
				{
					characteristic.Descriptors = new CyServiceCharacteristicDescriptorBase[characteristicExt.Nodes.Count];

					for (var descriptorIndex = 0; descriptorIndex < characteristicExt.Nodes.Count; descriptorIndex++)
					{
						var descriptor = new CyServiceCharacteristicDescriptorBase();

						var descriptorExt = characteristicExt.Nodes[descriptorIndex] as CyDescriptorExt;
						descriptor.name = descriptorExt.Name;
						descriptor.type = descriptorExt.StringID;
						if (changedStringIDs.ContainsKey(descriptorExt.ID))
						{
							descriptor.type = changedStringIDs[descriptorExt.ID];
						}
						// Any requirement other than Mandatory is written as Optional.
						descriptor.Requirement = descriptorExt.GetRequirement() == CyERequirement.Mandatory ?
							CyEDescriptorRequirements.Mandatory :
							CyEDescriptorRequirements.Optional;

						descriptor.Properties = new CyCharacteristicDescriptorPropertiesBase();
						// Read and Write start as Excluded and change only when a READ or WRITE
						// entry matches; a later matching entry overrides an earlier one.
						descriptor.Properties.Read = CyEPropertyRequirements.Excluded;
						descriptor.Properties.Write = CyEPropertyRequirements.Excluded;

						for (var index = 0; index < descriptorExt.Properties.Count; index++)
						{
							if (descriptorExt.Properties[index].PropertyType == CyECharacteristicProperties.READ)
							{
								descriptor.Properties.Read = descriptorExt.Properties[index].Mandatory ?
									CyEPropertyRequirements.Mandatory :
									CyEPropertyRequirements.Optional;
							}

							if (descriptorExt.Properties[index].PropertyType == CyECharacteristicProperties.WRITE)
							{
								descriptor.Properties.Write = descriptorExt.Properties[index].Mandatory ?
									CyEPropertyRequirements.Mandatory :
									CyEPropertyRequirements.Optional;
							}
						}

						characteristic.Descriptors[descriptorIndex] = descriptor;
					}
				}

				service.Characteristics[characteristicIndex] = characteristic;
			}

			return service;
		}

		/// <summary>
		/// Characteristic and descriptor documents carry the field layout: one BDS field per
		/// FieldList entry, in the same order.
		/// </summary>
		private static CyCharacteristic ConvertToBdsFormat(CyCharacteristicExt characteristicExt, Dictionary<int, string> changedStringIDs)
		{
			var characteristic = new CyCharacteristic();

			AssignBaseProperties(characteristicExt, characteristic, changedStringIDs);

			characteristic.Value = new CyField[characteristicExt.FieldList.Count];
			for (var fieldIndex = 0; fieldIndex < characteristicExt.FieldList.Count; fieldIndex++)
			{
				characteristic.Value[fieldIndex] = ConvertToBdsFormat(characteristicExt.FieldList[fieldIndex]);
			}

			return characteristic;
		}

		private static CyDescriptor ConvertToBdsFormat(CyDescriptorExt descriptorExt, Dictionary<int, string> changedStringIDs)
		{
			var descriptor = new CyDescriptor();

			AssignBaseProperties(descriptorExt, descriptor, changedStringIDs);

			descriptor.Value = new CyField[descriptorExt.FieldList.Count];
			for (var fieldIndex = 0; fieldIndex < descriptorExt.FieldList.Count; fieldIndex++)
			{
				descriptor.Value[fieldIndex] = ConvertToBdsFormat(descriptorExt.FieldList[fieldIndex]);
			}

			return descriptor;
		}

		/// <summary>
		/// Every field is written as Mandatory. Items and ItemsElementName are parallel arrays:
		/// index i of one names the element whose value sits at index i of the other, so each Add
		/// to one list is paired with an Add to the other. For example, a uint8_array field with a
		/// declared range and no unit gives the names Format, Minimum, Maximum and the values uint8
		/// plus the invariant-culture text of the minimum and the maximum, with Repeated set to
		/// true.
		/// </summary>
		private static CyField ConvertToBdsFormat(CyFieldExt fieldExt)
		{
			var field = new CyField();

			field.name = fieldExt.Name;
			field.Requirement = new CyERequirement[1];
			field.Requirement[0] = CyERequirement.Mandatory;

			field.Repeated = CyUtils.IsFormatArray(fieldExt.DataFormat);
			// RepeatedSpecified is set equal to Repeated, so both are false for non-array formats.
			field.RepeatedSpecified = field.Repeated;

			var items = new List<object>();
			var itemsElementName = new List<CyEItemsChoiceType>();

			itemsElementName.Add(CyEItemsChoiceType.Format);

			var format = fieldExt.DataFormat;
			// The two array formats are replaced by their element format, because repetition is
			// carried by Repeated instead; every other format passes through unchanged.
			if (format == CyEFormats.uint8_array)
			{
				format = CyEFormats.uint8;
			}
			else if (format == CyEFormats.sint16_array)
			{
				format = CyEFormats.sint16;
			}

			items.Add(format);

			if (fieldExt.Range != null && fieldExt.Range.IsDeclared)
			{
				itemsElementName.Add(CyEItemsChoiceType.Minimum);
				// Invariant culture keeps the decimal separator a period whatever the machine
				// locale is.
				items.Add(fieldExt.Range.Minimum.ToString(CultureInfo.InvariantCulture));

				itemsElementName.Add(CyEItemsChoiceType.Maximum);
				items.Add(fieldExt.Range.Maximum.ToString(CultureInfo.InvariantCulture));
			}

			// A Unit value of zero means no unit element is written.
			if (fieldExt.Unit != 0)
			{
				itemsElementName.Add(CyEItemsChoiceType.Unit);
				items.Add(fieldExt.Unit);
			}

			field.Items = items.ToArray();
			field.ItemsElementName = itemsElementName.ToArray();

			return field;
		}
		#endregion

		/// <summary>
		/// Returns Excluded when no entry has the given type. Otherwise it returns Mandatory or
		/// Optional from the last matching entry, because the loop does not stop at the first
		/// match.
		/// </summary>
		private static CyEPropertyRequirements GetPropertyValue(List<CyCharacteristicPropertyExt> propertyExtList, CyECharacteristicProperties propertyType)
		{
			var propertyVal = CyEPropertyRequirements.Excluded;
			for (var index = 0; index < propertyExtList.Count; index++)
			{
				if (propertyExtList[index].PropertyType == propertyType)
				{
					propertyVal = propertyExtList[index].Mandatory ?
						CyEPropertyRequirements.Mandatory :
						CyEPropertyRequirements.Optional;
				}
			}

			return propertyVal;
		}

		/// <summary>
		/// Only custom objects take part. The first occurrence of a StringID in pre-order keeps it,
		/// and each later custom node with the same StringID gets a generated name keyed by its
		/// node ID. The used list holds only original StringIDs, not generated names.
		/// </summary>
		private static Dictionary<int, string> MakeUniqueStringID(CyProfileTreeItem item)
		{
			var serializedStringIDs = new List<string>();
			var changedStringIDs = new Dictionary<int, string>();
			MakeUniqueStringID(item, serializedStringIDs, changedStringIDs);
			return changedStringIDs;
		}

		private static void MakeUniqueStringID(CyProfileTreeItem item, List<string> usedStringID, Dictionary<int, string> changedStringIDs)
		{
			if (CyProfileData.IsCustomBleObject(item))
			{
				if (usedStringID.Contains(item.StringID))
				{
					var newName = GetDistinctIndentifierName(item.StringID, usedStringID);
					// A node ID that is already mapped keeps its first generated name.
					if (!changedStringIDs.ContainsKey(item.ID))
					{
						changedStringIDs.Add(item.ID, newName);
					}
				}
				else
				{
					usedStringID.Add(item.StringID);
				}
			}

			for (var index = 0; index < item.Nodes.Count; index++)
			{
				MakeUniqueStringID(item.Nodes[index], usedStringID, changedStringIDs);
			}
		}

		/// <summary>
		/// Keeps everything up to and including the last dot and replaces the rest with its
		/// lower-case identifier form. It then adds _2, _3 and so on until the result is not in
		/// existingNames. With identifier form x and prefix a.b., it tries a.b.x, then a.b.x_2,
		/// then a.b.x_3. A name with no dot, or whose only dot is its first character, is returned
		/// unchanged.
		/// </summary>
		private static string GetDistinctIndentifierName(string name, List<string> existingNames)
		{
			var dotIndex = name.LastIndexOf(".");
			if (dotIndex > 0)
			{
				var namespaceVal = name.Substring(dotIndex + 1);
				name = name.Remove(dotIndex + 1);
				var identifierName = CyUtils.ConvertToIdentifier(namespaceVal).ToLower();

				var testName = identifierName;
				var i = 2;
				while (existingNames.Contains(name + testName))
				{
					testName = identifierName + "_" + i++;
				}

				name = name + testName;
			}

			return name;
		}

		#region Save BDS
		/// <summary>
		/// The order must follow CyEBleOblectType, because both export and import index this array
		/// by the enum's integer value. This array also defines the folder layout that
		/// CyBdsImport.LoadBdsObjects reads back.
		/// </summary>
		public static string[] BdsProfileDirs = new string[]
		{
			"Profiles", // CyEBleOblectType.PROFILE
			"Services", // CyEBleOblectType.SERVICE
			"Characteristics", // CyEBleOblectType.CHARACTERISTIC
			"Descriptors", // CyEBleOblectType.DESCRIPTOR
		};

		/// <summary>
		/// All four folders are created under the chosen path, even for a kind with nothing to
		/// write. Each object is saved as its type string plus .xml inside its kind's folder; for
		/// example, a service of type a.b.c becomes Services/a.b.c.xml under the chosen path.
		/// </summary>
		private static void SaveBdsObjectList(Dictionary<CyEBleOblectType, Dictionary<string, string>> serializedItemsDict)
		{
			using (var dlg = new FolderBrowserDialog())
			{
				var result = dlg.ShowDialog();

				if (result == DialogResult.OK)
				{
					for (var index = 0; index < BdsProfileDirs.Length; index++)
					{
						var dirPath = Path.Combine(dlg.SelectedPath, BdsProfileDirs[index]);

						if (!Directory.Exists(dirPath))
						{
							Directory.CreateDirectory(dirPath);
						}
					}

					foreach (KeyValuePair<CyEBleOblectType, Dictionary<string, string>> serializedItems in serializedItemsDict)
					{
						var bleObjectType = serializedItems.Key;
						var items = serializedItems.Value;

						foreach (KeyValuePair<string, string> item in items)
						{
							var path = Path.Combine(dlg.SelectedPath, BdsProfileDirs[(int)bleObjectType], item.Key);
							path += ".xml";

							var myContents = item.Value;
							// Any utf-16 encoding attribute in the text is rewritten to name UTF-8
							// before saving; the replace matches only that exact lower-case
							// spelling.
							myContents = myContents.Replace("encoding=\"utf-16\"", "encoding=\"UTF-8\"");

							CyImportExport.SaveToFile(path, myContents);
						}
					}
				}
			}
		}
		#endregion
	}
}
