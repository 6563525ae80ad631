/*
 * Walks the block definitions of the active AutoCAD drawing in one transaction and hands each
 * matching definition, with the block references found for it, to delegates supplied by the
 * caller. AccessAllBlocks and AccessConcreteBlocks adapt their delegates to the five-argument
 * GlobalBlocksAccessor and run AccessGlobal, which filters definitions by name and dynamic status,
 * then visits each anonymous copy and, if referenced, the definition itself. Access instead merges
 * the references of a definition and all its copies and calls its delegate once per definition.
 * Objects are opened here only for read, and with no active document nothing runs.
 */
namespace MelteRio.Services
{
    using System.Collections.Generic;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;

    public static class BlockAccessService
    {
        public static void AccessAllBlocks(this AllBlocksAccessor action, bool manyblocks = true, bool dynamicOnly = false)
        {
            // The empty name removes the name filter and the attribute flag stays false, so the
            // delegate is called once per anonymous copy (and per referenced definition), always
            // with the source definition and that copy's own references.
            GlobalBlocksAccessor method = (block, blocksCollection, blockReference, attributesRefCollection, parametrsRefCollection) => { action(block, blocksCollection); };
            AccessGlobal(method, "", manyblocks, dynamicOnly);
        }

        public static void AccessConcreteBlocks(this ConcreteBlockAccessor action, string blockName, bool manyblocks = true, bool dynamicOnly = false, bool attributesAndParametrsMust = false, bool regen = false)
        {
            // Unless attributesAndParametrsMust is true, the delegate gets a null reference, an
            // empty attribute list and null parameters.
            GlobalBlocksAccessor method = (block, blocksCollection, blockReference, attributesRefCollection, parametrsRefCollection) => { action(blockReference, attributesRefCollection, parametrsRefCollection); };
            AccessGlobal(method, blockName, manyblocks, dynamicOnly, attributesAndParametrsMust, regen);
        }

        /// <summary>
        /// With manyblocks false only the first visited block of each definition, and within it
        /// only the first reference, is read; a blank blockName matches every definition.
        /// </summary>
        private static void AccessGlobal(GlobalBlocksAccessor predicate, string blockName = "", bool manyblocks = true, bool dynamicOnly = false, bool attributesAndParametrsMust = false, bool isRegen = false)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null) return;
            var ed = doc.Editor;
            Database db = doc.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId btrID in bt)
                {
                    BlockTableRecord btr = (BlockTableRecord)trans.GetObject(btrID, OpenMode.ForRead);

                    // An anonymous copy is reached through the block it was made from.
                    if (btr.IsAnonymous || (dynamicOnly && !btr.IsDynamicBlock)) continue;
                    if (!string.IsNullOrWhiteSpace(blockName) && btr.Name != blockName) continue;

                    // Copies come first and the definition is appended last, so with manyblocks
                    // false the definition's own references are reached only when it has no
                    // anonymous copies.
                    ObjectIdCollection blocks = btr.GetAnonymousBlockIds();
                    // References that point at the block itself (a static block, or a dynamic one
                    // left as defined) are taken like those of an anonymous copy.
                    if (btr.GetBlockReferenceIds(true, true).Count > 0) blocks.Add(btrID);
                    foreach (ObjectId id in blocks)
                    {
                        BlockTableRecord dBlock = (BlockTableRecord)trans.GetObject(id, OpenMode.ForRead);
                        ObjectIdCollection selected = dBlock.GetBlockReferenceIds(true, true);

                        var attsColl = new List<AttributeReference>();
                        DynamicBlockReferencePropertyCollection propertSetNums = null;
                        BlockReference blkref = null;

                        // Attributes of every visited reference pile up in one list, while blkref
                        // and propertSetNums keep only the last reference read.
                        if (attributesAndParametrsMust)
                        {
                            foreach (ObjectId id2 in selected)
                            {
                                var en = trans.GetObject(id2, OpenMode.ForRead) as Entity;
                                if (en == null) continue;
                                blkref = en as BlockReference;
                                if (blkref == null) continue;

                                BlockTableRecord blkRefBtr = (BlockTableRecord)trans.GetObject(blkref.BlockTableRecord, OpenMode.ForRead);

                                foreach (ObjectId id3 in blkref.AttributeCollection)
                                {
                                    DBObject obj = trans.GetObject(id3, OpenMode.ForRead);
                                    var attRef = obj as AttributeReference;
                                    if (attRef != null) attsColl.Add(attRef);
                                }

                                propertSetNums = blkref.DynamicBlockReferencePropertyCollection;

                                if (!manyblocks) break;
                            }
                        }

                        // Runs even when selected is empty, for example a copy with no references
                        // left.
                        predicate(btr, selected, blkref, attsColl, propertSetNums);

                        if (!manyblocks) break;
                    }
                }

                // Committed even though nothing here is opened for write; the delegates run inside
                // this transaction.
                trans.Commit();
            }

            // Regen runs after the transaction has closed, and only when asked.
            if (isRegen) ed.Regen();
        }

        /// <summary>
        /// Unlike AccessGlobal there is no name filter and the definition is always added, so the
        /// delegate gets, once per definition, every reference to it and to its copies, possibly
        /// none.
        /// </summary>
        public static void Access(this AllBlocksAccessor predicate, bool dynamicOnly = false)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null) return;
            var ed = doc.Editor;
            Database db = doc.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId btrID in bt)
                {
                    BlockTableRecord btr = (BlockTableRecord)trans.GetObject(btrID, OpenMode.ForRead);

                    if (btr.IsAnonymous || (dynamicOnly && !btr.IsDynamicBlock)) continue;

                    ObjectIdCollection blocks = btr.GetAnonymousBlockIds();
                    blocks.Add(btrID);
                    // The collection is disposed when the delegate returns, so the delegate must
                    // not keep it.
                    using (var collection = new ObjectIdCollection())
                    {
                        foreach (ObjectId id in blocks)
                        {
                            BlockTableRecord dBlock = (BlockTableRecord)trans.GetObject(id, OpenMode.ForRead);
                            ObjectIdCollection selected = dBlock.GetBlockReferenceIds(true, true);
                            foreach (ObjectId sid in selected) collection.Add(sid);
                        }

                        predicate(btr, collection);
                    }
                }

                trans.Commit();
            }
        }
    }
}
