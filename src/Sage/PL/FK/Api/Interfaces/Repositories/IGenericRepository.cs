/*
 * Declares reading, creating and updating rows of T. Read takes a filter expression and an
 * optional ordering function that defaults to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Repozytorium wierszy typu <typeparamref name="T"/>.
    /// </summary>
    public interface IGenericRepository<T>
    {
        IEnumerable<T> Read(Expression<Func<T, bool>> predicate, Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null);

        void Create(T entity);

        void Update(T entity);
    }
}
