/*
 * Reads, adds and updates rows of any entity type mapped in the module's context, reached through
 * Set<T>, each call on its own context. Reads are untracked and materialized before the context is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repozytorium wierszy typu <typeparamref name="T"/> zapisanych w bazie modułu.
    /// </summary>
    public class GenericRepository<T> : IGenericRepository<T> where T : class
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public GenericRepository(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        /// <summary>
        /// The rows matching the predicate, in the given order when there is one.
        /// </summary>
        public IEnumerable<T> Read(Expression<Func<T, bool>> predicate, Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // Where runs in the database; orderBy gets the filtered query back, e.g. q =>
            // q.OrderBy(x => x.Id).
            var rows = db.Set<T>().AsNoTracking().Where(predicate);
            // ToList runs the query while the context is still open.
            return (orderBy == null ? rows : orderBy(rows)).ToList();
        }

        public void Create(T entity)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            db.Set<T>().Add(entity);
            db.SaveChanges();
        }

        public void Update(T entity)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // Update marks the whole entity modified, so every column is written from it.
            db.Set<T>().Update(entity);
            db.SaveChanges();
        }
    }
}
