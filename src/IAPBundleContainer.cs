// Starter pack products, each a bundle of several rewards.
public class IAPBundleContainer : SOContainer<IAPBundleContainer, IAPSO>
{
    public IAPBundleContainer()
    {
        contentName = "IAPBundleSO";
    }

    public int GetBundlesCount()
    {
        return data.iaps.Count;
    }

    public IAPData GetBundle(int index)
    {
        return data.iaps[index];
    }

    public IAPData GetBundle(string iapID)
    {
        return data.iaps.Find(iap => iap.iapID == iapID);
    }
}
