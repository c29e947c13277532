/*
 * Runs a fence selection along a polyline's vertices, keeping only block references. The result is
 * exposed as an ObjectIdCollection.
 */
using ZWLibrary;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;


namespace QUATEZO {
	internal class QUATEZO_Selector
	{
		private PromptSelectionResult _selset;
		public ObjectIdCollection Items
		{
			get
			{
				// Returns null before ByPolyline has run, or when the result holds no selection
				// set. Otherwise each read builds a new collection.
				if(_selset==null) { return null; }
				if(_selset.Value==null) { return null; }
				return new ObjectIdCollection(_selset.Value.GetObjectIds());
			}
		}
		
		public void ByPolyline(Polyline poly)
		{
			Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
			Point3dCollection vertices = new Point3dCollection();
			// Vertices are added in order, so the fence follows straight segments only. Bulges are
			// ignored, and a closed polyline's closing segment is not included.
			for(int i=0; i<poly.NumberOfVertices;i++)
			{
				vertices.Add(poly.GetPoint3dAt(i));
			}
			TypedValue[] typedValue = new TypedValue[1];
			typedValue.SetValue(new TypedValue(0, "INSERT"),0); //Only Block References can have attributes
			SelectionFilter selectionFilter = new SelectionFilter(typedValue);
			
			_selset = ed.SelectFence(vertices, selectionFilter);
		}


	}
}
