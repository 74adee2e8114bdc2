/*
 * Maps a test note entity onto the system-data configuration, with its tag list stored through the
 * ListStrings type, updates that database's schema once, and checks that a repository saves, reads
 * back and rolls back through it. The static factory is built on first use of the class. Each test
 * points IocApp.GetInstance at that factory before it creates a repository, so the repository's
 * session comes from it. Reads go through Find, which clears the session first so the note is
 * loaded from the database, not from the session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NHibernate;
using NHibernate.Tool.hbm2ddl;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.NH;
using Xunit;

namespace Quabevo.Tests.Core.NH
{
    public class NhNote
    {
        public virtual long Id { get; set; }
        public virtual string Title { get; set; }
        /// <summary>
        /// A non-generic IList mapped through ListStrings; a note saved with no list reads back
        /// with Tags null, as the first test asserts.
        /// </summary>
        public virtual IList Tags { get; set; }
    }

    class NoteRepository : NhRepository { }

    /// <summary>
    /// Runs on the system-data database that UnitOfWork.Configuration_SD opens under DocumentPath;
    /// the test entity is mapped onto that configuration here.
    /// </summary>
    [Collection("Quabevo_SD")]
    public class UnitOfWorkTests
    {
        private static readonly ISessionFactory Factory = BuildFactory();

        private static ISessionFactory BuildFactory()
        {
            // The database file lives in QuabevoData under DocumentPath, so the folder must exist
            // before the schema update opens it; the first test checks the file is there.
            Directory.CreateDirectory(Path.Combine(UrlHelper.DocumentPath, "QuabevoData"));
            var cfg = UnitOfWork.Configuration_SD;
            cfg.AddXmlString(@"<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'>
<class name='Quabevo.Tests.Core.NH.NhNote, Quabevo.Tests' table='TEST_NH_NOTE'><id name='Id'><generator class='native'/></id>
<property name='Title'/><property name='Tags' type='Quabevo.Core.NH.ListStrings, Quabevo.Core.NH'/></class></hibernate-mapping>");
            // Execute(false, true) applies the changes to the database without writing the script
            // out, creating TEST_NH_NOTE when it is missing.
            new SchemaUpdate(cfg).Execute(false, true);
            return cfg.BuildSessionFactory();
        }

        private static NoteRepository NewRepository()
        {
            // Replaces the resolver so that ISessionFactory yields this class's factory and every
            // other type yields null; the repository built next takes its session from it.
            IocApp.GetInstance = (name, type, key) => type == typeof(ISessionFactory) ? Factory : null;
            var repository = new NoteRepository();
            Assert.NotNull(repository.Session);
            return repository;
        }

        private static NhNote Find(NoteRepository repository, string title)
        {
            repository.ClearSession();
            return repository.CreateQuery("from NhNote where Title = :t").SetString("t", title).UniqueResult<NhNote>();
        }

        [Fact]
        public void SavedNoteReadsBackWithItsTagList()
        {
            var repository = NewRepository();
            string title = Guid.NewGuid().ToString(), untagged = Guid.NewGuid().ToString();
            repository.Save(new NhNote { Title = title, Tags = new List<string> { "a", "b" } });
            repository.Save(new NhNote { Title = untagged });

            Assert.Equal(new[] { "a", "b" }, Find(repository, title).Tags.Cast<string>());
            Assert.Null(Find(repository, untagged).Tags);
            Assert.True(File.Exists(UrlHelper.DocumentPath + "QuabevoData\\Quabevo_SD.db3"));
        }

        [Fact]
        public void FailedTransactionLeavesNothingSaved()
        {
            var repository = NewRepository();
            var title = Guid.NewGuid().ToString();
            // The exception thrown after the save must come out of BeginTransaction, and Find then
            // shows that the save was undone.
            Assert.Throws<HibernateException>(() => repository.BeginTransaction(() =>
            {
                repository.Save(new NhNote { Title = title });
                throw new HibernateException("fail");
            }));
            Assert.Null(Find(repository, title));
        }
    }
}
