/*
 * Loads lucky-draw entries from XML into two maps, one keyed by id and one grouping entries by
 * type, and reaches them through one shared instance. The static constructor creates that instance
 * once, before first use. initialize must be called with the document before getItem or
 * getItemsByType return anything but null.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class BagLuckyDrawManager
{
	/// <summary>
	/// Keyed by each Item's id attribute. Dictionary.Add throws on a repeated id, so ids must be
	/// unique within the document and across repeated initialize calls.
	/// </summary>
	private Dictionary<int, BagLuckyDrawItem> m_itemMap;
	//按类别分类
	private Dictionary<int, List<BagLuckyDrawItem>> m_typeMap;
	
	private BagLuckyDrawManager(){
		m_itemMap = new Dictionary<int, BagLuckyDrawItem>();
		m_typeMap = new Dictionary<int, List<BagLuckyDrawItem>>();
	}
	

        //防止对象锁定  
    private static readonly byte[] c_staticLocker = new byte[0];

        //BagLuckyDrawManager 类的实例
    private static readonly BagLuckyDrawManager c_instance;

        //BagLuckyDrawManager静态构造函数  

    static BagLuckyDrawManager() {
       if (c_instance == null) {
            //添加防止类被锁定的锁  
               lock (c_staticLocker) {
                    if (c_instance == null) {
                            //仅在第一次访问时创建一个新实例  
                            c_instance = new BagLuckyDrawManager();
                    }
                }
        }
    }
	
	public void initialize(XmlDocument xmlDoc){
		XmlNodeList itemNodes = xmlDoc.GetElementsByTagName("Item");
		foreach (XmlNode item in itemNodes){
			XmlAttributeCollection attrs = item.Attributes;
			// A missing attribute makes the indexer return null, so .Value throws. Every Item
			// therefore needs id, type, materials, result and cost.
			int id = XmlConvert.ToInt32(attrs["id"].Value);
			int type = XmlConvert.ToInt32(attrs["type"].Value);
			List<SyntheMaterial> materials = SyntheMaterial.parseList(attrs["materials"].Value);
			List<SyntheMaterial> resultList = SyntheMaterial.parseList(attrs["result"].Value);
			SyntheMaterial cost = SyntheMaterial.parse(attrs["cost"].Value);
			
			BagLuckyDrawItem anItem = new BagLuckyDrawItem(id, type, materials, resultList, cost);
			m_itemMap.Add(id, anItem);
			//store type
			List<BagLuckyDrawItem> typeItems = getItemsByType(type);
			if (typeItems == null){
				typeItems = new List<BagLuckyDrawItem>();
				m_typeMap.Add(type, typeItems);
			}
			typeItems.Add(anItem);
		}
	}
	
	public BagLuckyDrawItem getItem(int id){
		BagLuckyDrawItem item = null;
		m_itemMap.TryGetValue(id, out item);
		return item;
	}
	
	public  List<BagLuckyDrawItem> getItemsByType(int type){
		List<BagLuckyDrawItem> itemList = null;
		m_typeMap.TryGetValue(type, out itemList);
		return itemList;
	}
	
	public static  BagLuckyDrawManager instance{
		get {
			return c_instance;
		}
	}
}
