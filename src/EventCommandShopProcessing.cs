/*
 * Opens the shop with a merchandise list and stays running until the shop calls back.
 * SetCommandData takes the first item from its own parameters, then one item from each following
 * interpreter entry that carries the continuation code, so eventInterpreter must be set
 * beforehand. Start turns each item into a single id, offset by its type, and hands the list and
 * Close to ShopManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventCommandShopProcessing : EventCommand
{
    /// <summary>
    /// One merchandise entry: a type number that selects the id offset, and the item number within
    /// that type.
    /// </summary>
    public class ShopItem
    {
        public int type;
        public int itemID;

        public ShopItem(int type, int itemID)
        {
            this.type = type;
            this.itemID = itemID;
        }
    }

    public List<ShopItem> merchandiseList;

    public bool purchaseOnly;

    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;

        merchandiseList = new List<ShopItem>();
        merchandiseList.Add(new ShopItem(data.intParameters[0], data.intParameters[1]));

        // Only the code-"605" entries directly after this command in the interpreter's list are
        // added.
        List<EventCommandData> commands = new List<EventCommandData>();
        int index = eventInterpreter.list.IndexOf(data);
        // A negative index, meaning this data is not in the list, skips the loop. The loop also
        // stops at the first entry with a different code or at the end of the list.
        for (int i = index + 1; index >= 0 && i < eventInterpreter.list.Count && eventInterpreter.list[i].code == "605"; i++)
        {
            commands.Add(eventInterpreter.list[i]);
        }
        commands.ForEach(c => { merchandiseList.Add(new ShopItem(c.intParameters[0], c.intParameters[1])); });

        purchaseOnly = data.boolParameters[0];
    }

    /// <summary>
    /// Passed to OpenShop as the callback. The command stays running until the shop invokes it.
    /// </summary>
    private void Close()
    {
        isEnded = true;
    }

    public override void Start()
    {
        isEnded = false;

        List<int> list = new List<int>();
        foreach (var merchandise in merchandiseList)
        {
            int id = merchandise.itemID;

            // Type 1 adds 1000 and type 2 adds 2000, while other types keep the raw number. For
            // example, type 2 item 5 becomes 2005.
            if(merchandise.type == 1)
            {
                id = merchandise.itemID + 1000;
            }
            else if(merchandise.type == 2)
            {
                id = merchandise.itemID + 2000;
            }

            list.Add(id);
        }

        Singleton<ShopManager>.instance.OpenShop(list, Close);
    }

    public override void Update()
    {
        
    }
}
