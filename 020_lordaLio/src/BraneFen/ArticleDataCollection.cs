/*
 * Plain collection of ArticleData that adds nothing to the base Collection behaviour.
 */
using System.Collections.ObjectModel;

namespace lordaLio.BraneFen
{
	public class ArticleDataCollection : Collection<ArticleData>
	{
		public ArticleDataCollection()
		{
		}
	}
}
