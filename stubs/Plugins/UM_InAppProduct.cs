// Stand-in for Stan's Assets Ultimate Mobile (UM_InAppProduct): one in-app product as the store lists it.
public class UM_InAppProduct
{
	private string m_ID;
	private string m_Price;

	public UM_InAppProduct(string _id, string _price)
	{
		m_ID = _id;
		m_Price = _price;
	}

	public string id { get { return m_ID; } }
	/// <summary>
	/// Always "USD" here, whatever currency the store reports.
	/// </summary>
	public string CurrencyCode { get { return "USD"; } }
	public string LocalizedPrice { get { return m_Price; } }
}
