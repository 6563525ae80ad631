namespace MelteRio.Services
{
	using System.Collections.Generic;
	using Autodesk.AutoCAD.DatabaseServices;

	/// <summary>Действие над определением блока и всеми его вхождениями, в том числе через анонимные копии</summary>
	public delegate void AllBlocksAccessor(BlockTableRecord block, ObjectIdCollection blockReferences);

	/// <summary>Действие над вхождением блока, его атрибутами и динамическими свойствами</summary>
	public delegate void ConcreteBlockAccessor(BlockReference blockReference, List<AttributeReference> attributes, DynamicBlockReferencePropertyCollection parametrs);

	public delegate void GlobalBlocksAccessor(BlockTableRecord block, ObjectIdCollection blockReferences, BlockReference blockReference, List<AttributeReference> attributes, DynamicBlockReferencePropertyCollection parametrs);
}
