// Stand-in for AutoCAD's managed API (a CAD system is not rebuilt): only what iutility calls, over one
// drawing held in memory that starts as a new drawing does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead,
        ForWrite
    }

    public struct ObjectId
    {
        internal readonly DBObject Target;

        internal ObjectId(DBObject target)
        {
            Target = target;
        }
    }

    public abstract class DBObject
    {
        internal bool IsWriteEnabled;

        public ObjectId ObjectId { get; internal set; }

        public void UpgradeOpen()
        {
            IsWriteEnabled = true;
        }
    }

    public class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public class TextStyleTableRecord : SymbolTableRecord
    {
        public double TextSize { get; set; }
        public string FileName { get; set; }
    }

    public class LinetypeTableRecord : SymbolTableRecord
    {
    }

    public class SymbolTable : DBObject, IEnumerable
    {
        private readonly List<SymbolTableRecord> records = new List<SymbolTableRecord>();

        internal SymbolTable(IEnumerable<SymbolTableRecord> initial)
        {
            ObjectId = new ObjectId(this);
            foreach (SymbolTableRecord record in initial) Append(record);
        }

        public ObjectId Add(SymbolTableRecord record)
        {
            if (!IsWriteEnabled) throw new InvalidOperationException("eNotOpenForWrite");
            return Append(record);
        }

        private ObjectId Append(SymbolTableRecord record)
        {
            record.ObjectId = new ObjectId(record);
            records.Add(record);
            return record.ObjectId;
        }

        public IEnumerator GetEnumerator()
        {
            return records.Select(r => r.ObjectId).ToList().GetEnumerator();
        }
    }

    public class Database
    {
        private readonly SymbolTable textStyles = new SymbolTable(new[] { new TextStyleTableRecord { Name = "Standard", FileName = "txt.shx" } });
        private readonly SymbolTable linetypes = new SymbolTable(new[] { "ByBlock", "ByLayer", "Continuous" }.Select(n => new LinetypeTableRecord { Name = n }));

        public ObjectId TextStyleTableId => textStyles.ObjectId;
        public ObjectId LinetypeTableId => linetypes.ObjectId;
        public TransactionManager TransactionManager { get; } = new TransactionManager();
    }

    public class TransactionManager
    {
        public Transaction StartTransaction()
        {
            return new Transaction();
        }
    }

    public class Transaction : IDisposable
    {
        private readonly List<DBObject> opened = new List<DBObject>();

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            id.Target.IsWriteEnabled = mode == OpenMode.ForWrite;
            opened.Add(id.Target);
            return id.Target;
        }

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            opened.Add(obj);
        }

        /// <summary>
        /// Commit does nothing in this stub, and Dispose undoes nothing, so changes stay even
        /// without Commit. AutoCAD, by contrast, aborts a transaction disposed without Commit.
        /// </summary>
        public void Commit()
        {
        }

        /// <summary>Closes every object that the transaction opened.</summary>
        public void Dispose()
        {
            foreach (DBObject obj in opened) obj.IsWriteEnabled = false;
        }
    }

    public static class HostApplicationServices
    {
        public static Database WorkingDatabase { get; set; } = new Database();
    }
}
