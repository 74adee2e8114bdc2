/*
 * Tests the Dapper repository against a new SQLite file for each test. xUnit builds the test class
 * again for each test, so the field makes a new FileContext with its ITEM table, and identities
 * start at 1. ItemMapper ties Item to ITEM's columns and leaves Note unmapped. The tests check the
 * identity returned by Add, updates and soft-delete filtering, removal, and nested units of work.
 */
using System;
using System.IO;
using System.Linq;
using DapperExtensions.Mapper;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.DapperWrapper;
using Xunit;

namespace Quabevo.Tests.Core.DapperWrapper
{
    public class Item : IEntity
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public bool IsDeleted { get; set; }
        public string Note { get; set; }
    }

    public class ItemMapper : ClassMapper<Item>
    {
        public ItemMapper()
        {
            Table("ITEM");
            // Identity key: Add returns the id the database assigned and writes it back into the
            // entity.
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.Name).Column("ITEM_NAME");
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.Note).Ignore();
        }
    }

    /// <summary>
    /// A fresh SQLite file; the table has no column for the ignored Note.
    /// </summary>
    public class FileContext : DbContext
    {
        /// <summary>
        /// A Guid name keeps each context's file apart from every other one.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3");

        public FileContext()
        {
            new Respository<Item>(this).Execute(
                "create table ITEM (ID integer primary key autoincrement, ITEM_NAME text, IsDeleted bit not null)");
        }

        public override string ConnectionString => "Data Source=" + _path;
    }

    public class RespositoryTests
    {
        private readonly Respository<Item> _repository = new Respository<Item>(new FileContext());

        private string[] Names() => _repository.GetList().Select(x => x.Name).OrderBy(x => x).ToArray();

        [Fact]
        public void AddReturnsIdentityAndWritesThroughTheMapping()
        {
            var first = new Item { Name = "a", Note = "not stored" };
            Assert.Equal(1L, _repository.Add(first));
            Assert.Equal(2L, _repository.Add(new Item { Name = "b" }));
            Assert.Equal(1L, first.Id);
            var read = _repository.GetList("select * from ITEM where ID = @id", new { id = 1 }).Single();
            Assert.Equal("a", read.Name);
            // Note was set before Add but has no column, so it reads back null.
            Assert.Null(read.Note);
        }

        [Fact]
        public void ModifyRemoveAndConditionsFollowTheMapping()
        {
            var a = new Item { Name = "a" };
            _repository.Add(a);
            _repository.Add(new Item { Name = "b" });
            a.Name = "A";
            a.IsDeleted = true;
            _repository.Modify(a);
            // Modify stored IsDeleted true, so the default search leaves this row out.
            Assert.Empty(_repository.GetListByCondition<Item>("ITEM_NAME", "A"));
            Assert.Single(_repository.GetListByCondition<Item>("ITEM_NAME", "a", removeDelete: false));
            Assert.Single(_repository.GetListByCondition(x => x.Name, "A"));
            // Two rows exist, and the count of 1 leaves out the one marked deleted.
            Assert.Equal(1, _repository.GetRowCount());
            _repository.Remove(a);
            Assert.Equal(new[] { "b" }, Names());
        }

        [Fact]
        public void InnerUnitWithoutCompleteRollsBackTheOuterOne()
        {
            using (var outer = new UnitOfWork())
            {
                _repository.Add(new Item { Name = "outer" });
                using (new UnitOfWork())
                {
                    _repository.Add(new Item { Name = "inner" });
                }
                outer.Complete();
            }
            // The inner unit ended without Complete, so neither row is kept, though the outer unit
            // completed.
            Assert.Empty(Names());
        }
    }
}
