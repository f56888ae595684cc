using System.Collections.Generic;
using System.Reflection;
using Any.Core;
using Any.Core.ORM;
using Any.Model;
using Com_Product;

/// <summary>
/// The product data layer: products (Product) and their details (ProductDetail, by ProductId) in
/// the user database. Ids come as the page sends them (text); one that is no number or names no
/// product is passed over. Each write that adds, removes or moves products refreshes the product
/// count (ProductCount) of the catalogs it touches.
/// </summary>
internal sealed class ProductBLL
{
     /// <summary>
     /// 构造函数
     /// </summary>
     public ProductBLL()
     {
     }

     private readonly IORM _Orm = new ORMManager();

     /// <summary>
     /// The first product of the ids, or null.
     /// </summary>
     public Product GetModel(List<string> ids)
     {
          List<Product> products = Find(ids);
          return 0 == products.Count ? null : products[0];
     }

     /// <summary>
     /// The products of the ids with their details, at the same places (a missing detail is null).
     /// </summary>
     public void GetModel(List<string> ids, ref List<Product> dataModel, ref List<ProductDetail> dataDetail)
     {
          foreach (Product product in Find(ids))
          {
               dataModel.Add(product);
               dataDetail.Add(FindDetail(product.Id));
          }
     }

     /// <summary>
     /// Saves the product, then its detail under the product's new id (createID); when the detail
     /// can't be saved the product is taken out again and the error passed on.
     /// </summary>
     public bool Insert(Product dataModel, ProductDetail dataDetailModel, ref int createID)
     {
          int id = _Orm.Save(DBSource.Default, dataModel);
          try
          {
               dataDetailModel.ProductId = id;
               _Orm.Save(DBSource.Default, dataDetailModel);
          }
          catch
          {
               _Orm.RemoveBy<Product>(DBSource.Default, Expression.WhereKeyEqual(id));
               throw;
          }
          createID = id;
          new ProductCountBLL().UpdateCount(dataModel.CatalogId);
          return true;
     }

     /// <summary>
     /// Writes every field of the product (one read by GetModel) to its row.
     /// </summary>
     public bool Update(Product dataModel)
     {
          return 0 < _Orm.Update(DBSource.Default, dataModel);
     }

     /// <summary>
     /// Writes the fields the editor set on the product (its ChangeProperties) over the stored
     /// row, so the fields it leaves alone (creator, audit state, lock time…) keep their values,
     /// and the detail over the product's detail.
     /// </summary>
     public bool Update(Product dataModel, ProductDetail dataDetailModel)
     {
          Product stored = Find(dataModel.Id);
          if (null == stored)
          {
               return false;
          }
          int oldCatalog = stored.CatalogId;
          foreach (string name in dataModel.ChangeProperties ?? new List<string>())
          {
               PropertyInfo property = typeof(Product).GetProperty(name);
               property.SetValue(stored, property.GetValue(dataModel, null), null);
          }
          _Orm.Update(DBSource.Default, stored);
          ProductDetail detail = FindDetail(stored.Id);
          dataDetailModel.ProductId = stored.Id;
          if (null == detail)
          {
               _Orm.Save(DBSource.Default, dataDetailModel);
          }
          else
          {
               dataDetailModel.Id = detail.Id;
               _Orm.Update(DBSource.Default, dataDetailModel);
          }
          RefreshCounts(new List<int> { oldCatalog, stored.CatalogId });
          return true;
     }

     /// <summary>
     /// Moves the products into the catalog.
     /// </summary>
     public bool Update(List<string> ids, long catalogID)
     {
          List<Product> products = Find(ids);
          if (0 == products.Count)
          {
               return false;
          }
          _Orm.UpdateBy<Product>(DBSource.Default, Expression.SetEqual("CatalogId", (int)catalogID), WhereKeys(products));
          List<int> catalogs = products.ConvertAll(p => p.CatalogId);
          catalogs.Add((int)catalogID);
          RefreshCounts(catalogs);
          return true;
     }

     /// <summary>
     /// Saves a copy of the product and its detail under the given title.
     /// </summary>
     public void Copy(int productID, string articleTitle)
     {
          Product product = Find(productID);
          if (null == product)
          {
               return;
          }
          ProductDetail detail = FindDetail(productID);
          product.Title = articleTitle;
          int id = _Orm.Save(DBSource.Default, product);
          if (null != detail)
          {
               detail.ProductId = id;
               _Orm.Save(DBSource.Default, detail);
          }
          new ProductCountBLL().UpdateCount(product.CatalogId);
     }

     /// <summary>
     /// Marks the products audited; false when none of them is there.
     /// </summary>
     public bool Audit(List<string> ids)
     {
          List<Product> products = Find(ids);
          return 0 != products.Count && 0 < _Orm.UpdateBy<Product>(DBSource.Default, Expression.SetEqual("IsAudit", 1), WhereKeys(products));
     }

     /// <summary>
     /// Removes the products with their details in one transaction; false when none of them is
     /// there.
     /// </summary>
     public bool Delete(List<string> ids)
     {
          List<Product> products = Find(ids);
          if (0 == products.Count)
          {
               return false;
          }
          WhereList details = WhereList.Begin(Expression.WhereEqual("ProductId", products[0].Id));
          for (int ii = 1; ii < products.Count; ii++)
          {
               details.Or(Expression.WhereEqual("ProductId", products[ii].Id));
          }
          IORMSession session = new ORMSessionManager();
          session.BeginTransaction();
          session.RemoveBys<ProductDetail>(details);
          session.RemoveBys<Product>(WhereKeys(products));
          session.CommitTransaction(DBSource.Default);
          RefreshCounts(products.ConvertAll(p => p.CatalogId));
          return true;
     }

     private Product Find(int id)
     {
          List<Product> products = _Orm.FindBy<Product>(DBSource.Default, Expression.WhereKeyEqual(id), null);
          return 0 == products.Count ? null : products[0];
     }

     private List<Product> Find(List<string> ids)
     {
          List<Product> products = new List<Product>();
          foreach (string id in ids ?? new List<string>())
          {
               int key;
               Product product = int.TryParse(id, out key) ? Find(key) : null;
               if (null != product)
               {
                    products.Add(product);
               }
          }
          return products;
     }

     private ProductDetail FindDetail(int productId)
     {
          List<ProductDetail> details = _Orm.FindBy<ProductDetail>(DBSource.Default, Expression.WhereEqual("ProductId", productId), null);
          return 0 == details.Count ? null : details[0];
     }

     private static WhereList WhereKeys(List<Product> products)
     {
          WhereList where = WhereList.Begin(Expression.WhereKeyEqual(products[0].Id));
          for (int ii = 1; ii < products.Count; ii++)
          {
               where.Or(Expression.WhereKeyEqual(products[ii].Id));
          }
          return where;
     }

     private static void RefreshCounts(List<int> catalogs)
     {
          ProductCountBLL counts = new ProductCountBLL();
          foreach (int catalog in new HashSet<int>(catalogs))
          {
               counts.UpdateCount(catalog);
          }
     }
}
