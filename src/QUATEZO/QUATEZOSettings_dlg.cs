using System;
using System.ComponentModel;
using System.Reflection;

using System.Windows.Forms;

namespace QUATEZO
{
	/// <summary>
	/// Changes the shown labels by writing private fields of the attributes through reflection.
	/// </summary>
	class QUATEZO_Settings_Properties : PropertyGrid
	{
		internal void SetCategoryLabel(string ID, string Label)
		{
			QUATEZO_Settings_View view = SelectedObject as QUATEZO_Settings_View;
			PropertyDescriptorCollection prop = TypeDescriptor.GetProperties(view);
			foreach (PropertyDescriptor desc in prop)
			{
				CategoryAttribute cat = desc.Attributes[typeof(CategoryAttribute)] as CategoryAttribute;
				// Every property in the matching category is visited, so a shared attribute is
				// simply set again.
				if (cat.Category.Equals(ID))
				{
					// The private field names are those of the .NET Framework attribute classes;
					// another runtime may name them differently.
					FieldInfo id = cat.GetType().GetField("categoryValue", BindingFlags.NonPublic | BindingFlags.Instance);
					id.SetValue(cat, Label);
				}
			}

		}

		internal void SetItemLabel(string ID, string label)
		{
			QUATEZO_Settings_View view = SelectedObject as QUATEZO_Settings_View;
			PropertyDescriptorCollection prop = TypeDescriptor.GetProperties(view);

			// The ID is the property name, not its display text.
			PropertyDescriptor propDesc = prop[ID];
			DisplayNameAttribute display = propDesc.Attributes[typeof(DisplayNameAttribute)] as DisplayNameAttribute;
			FieldInfo id = display.GetType().GetField("_displayName", BindingFlags.NonPublic | BindingFlags.Instance);
			id.SetValue(display, label);

		}

		internal void SetDescription(string ID, string label)
		{
			QUATEZO_Settings_View view = SelectedObject as QUATEZO_Settings_View;
			PropertyDescriptorCollection prop = TypeDescriptor.GetProperties(view);

			PropertyDescriptor propDesc = prop[ID];
			DescriptionAttribute description = propDesc.Attributes[typeof(DescriptionAttribute)] as DescriptionAttribute;
			FieldInfo id = description.GetType().GetField("description", BindingFlags.NonPublic | BindingFlags.Instance);
			id.SetValue(description, label);

		}
	}

	public class QUATEZO_Settings_cmd
	{
		public static void Run()
		{
			QUATEZO_Settings_dlg dlg = new QUATEZO_Settings_dlg();
			dlg.ShowDialog();
		}
	}
}
