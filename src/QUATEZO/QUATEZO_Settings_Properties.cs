/*
 * Each method reads the properties of the grid's selected QUATEZO_Settings_View through
 * TypeDescriptor and edits the attribute objects it gets back. A separate command class shows the
 * settings dialog.
 */
using System;
using System.ComponentModel;
using System.Reflection;

using System.Windows.Forms;

namespace QUATEZO
{
	/// <summary>
	/// Changes the shown labels by writing the attributes' values through reflection.
	/// </summary>
	class QUATEZO_Settings_Properties : PropertyGrid
	{
		internal void SetCategoryLabel(string ID, string Label)
		{
			// Expects SelectedObject to be a QUATEZO_Settings_View.
			QUATEZO_Settings_View view = SelectedObject as QUATEZO_Settings_View;
			PropertyDescriptorCollection prop = TypeDescriptor.GetProperties(view);
			foreach (PropertyDescriptor desc in prop)
			{
				CategoryAttribute cat = desc.Attributes[typeof(CategoryAttribute)] as CategoryAttribute;
				// Matching is on the category text, so every property in category ID gets the new
				// label.
				if (cat.Category.Equals(ID))
				{
					// "categoryValue" is the private field in both .NET Framework and Mono.
					FieldInfo field = cat.GetType().GetField("categoryValue", BindingFlags.NonPublic | BindingFlags.Instance);
					field.SetValue(cat, Label);
				}
			}

		}

		internal void SetItemLabel(string ID, string label)
		{
			QUATEZO_Settings_View view = SelectedObject as QUATEZO_Settings_View;
			PropertyDescriptorCollection prop = TypeDescriptor.GetProperties(view);

			// ID is a property name; an unknown name gives a null descriptor, and the next line
			// then throws.
			PropertyDescriptor propDesc = prop[ID];
			DisplayNameAttribute display = propDesc.Attributes[typeof(DisplayNameAttribute)] as DisplayNameAttribute;
			// DisplayNameValue is a protected property of DisplayNameAttribute, which is why a
			// non-public lookup is needed.
			PropertyInfo property = display.GetType().GetProperty("DisplayNameValue", BindingFlags.NonPublic | BindingFlags.Instance);
			property.SetValue(display, label, null);

		}

		internal void SetDescription(string ID, string label)
		{
			QUATEZO_Settings_View view = SelectedObject as QUATEZO_Settings_View;
			PropertyDescriptorCollection prop = TypeDescriptor.GetProperties(view);

			PropertyDescriptor propDesc = prop[ID];
			DescriptionAttribute description = propDesc.Attributes[typeof(DescriptionAttribute)] as DescriptionAttribute;
			// DescriptionValue is likewise protected on DescriptionAttribute.
			PropertyInfo property = description.GetType().GetProperty("DescriptionValue", BindingFlags.NonPublic | BindingFlags.Instance);
			property.SetValue(description, label, null);

		}
	}

	public class QUATEZO_Settings_cmd
	{
		/// <summary>
		/// The dialog is modal, so Run returns only after it closes.
		/// </summary>
		public static void Run()
		{
			QUATEZO_Settings_dlg dlg = new QUATEZO_Settings_dlg();
			dlg.ShowDialog();
		}
	}
}
