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

        public IEnumerable<T> Read(Expression<Func<T, bool>> predicate)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            return db.Set<T>().AsNoTracking().Where(predicate).ToList();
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
            db.Set<T>().Update(entity);
            db.SaveChanges();
        }
    }
}
