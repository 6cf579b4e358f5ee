/*
 * Keeps the numeric coefficients used for compositing, looks up composite recipe rows in the local
 * base_composite table, and sends composite and decomposite requests over the socket API.
 * GetCompositeBase fills C_Q through E_SM from the server response and then runs the caller's
 * callback. LuckTotal reads its coefficients from DataPort.composite rather than from this
 * instance. Until those fields are loaded they stay 0, so every luck total is 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class CompositeBLL : IPort
{
    /// <summary>
    /// Each of C_Q through E_SM is overwritten only by GetCompositeBase, and only when the response
    /// carries a key of the same name. LuckTotal uses only C_Q, E_Q and E_L.
    /// </summary>
    public int C_Q;
    public int C_Q_M;
    public int E_Q;
    public int E_QM;
    public int E_L;
    public int E_LM;
    public int E_S;
    public int E_SM;
    public CompositeBLL()
    {
    }
    ~CompositeBLL()
    {
    }
    public Base_composite getBaseByQualityAndType(int type,int quality)
    {
        // The filter is built by string concatenation of type and need_q. It returns the first
        // base_composite row whose type matches and whose need_q equals quality.
        return M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_composite>("base_composite", " type=" + type + " and need_q=" + quality, string.Empty);
    }
    public List<Base_composite> getBaseByType(int type)
    {
        return M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_composite>("base_composite", " type=" + type, " need_q ");
    }

    /// <summary>
    /// Sums a weight over mixed items. Each User_equip adds E_Q*quality + E_L*lv, and each
    /// User_item adds C_Q*quality. For example, an equip with quality 3 and lv 10, with E_Q=2 and
    /// E_L=1, adds 16. Entries of any other type add nothing, and an empty list returns 0.
    /// </summary>
    public int LuckTotal(List<object> dataList){
        int total=0;
		for (int i=0;i<dataList.Count;i++) {
			// GetType() is compared exactly, so an object whose runtime type is a subclass of
			// User_equip or User_item matches neither branch.
			if(dataList[i].GetType()==typeof(User_equip)){
                User_equip ue = dataList[i] as User_equip;
				total+=DataPort.composite.E_Q*(ue.BaseEquip.quality);
				total+=DataPort.composite.E_L*(ue.lv);
            }
            else if(dataList[i].GetType() == typeof(User_item)){
                User_item ui = dataList[i] as User_item;
				total += DataPort.composite.C_Q*ui.BaseItem.quality;
			}
		}
		return total;
	}

    public void GetCompositeBase(Action _cb)
    {
         JsonData jup = new JsonData();
              
        SocketController.api("Composite.GetBase", jup, (JsonData j) =>
        {
          
            // A key missing from the response leaves the previous value in place. A value that
            // int.Parse cannot read throws, and the callback below is then never reached.
            if (j.Keys.Contains("C_Q"))
            {
                this.C_Q = int.Parse(j["C_Q"].ToString());
            }
            if (j.Keys.Contains("C_Q_M"))
            {
                this.C_Q_M = int.Parse(j["C_Q_M"].ToString());
            }

            if (j.Keys.Contains("E_Q"))
            {
                this.E_Q = int.Parse(j["E_Q"].ToString());
            }
            if (j.Keys.Contains("E_QM"))
            {
                this.E_QM = int.Parse(j["E_QM"].ToString());
            }

            if (j.Keys.Contains("E_L"))
            {
                this.E_L = int.Parse(j["E_L"].ToString());
            }
            if (j.Keys.Contains("E_LM"))
            {
                this.E_LM = int.Parse(j["E_LM"].ToString());
            }

            if (j.Keys.Contains("E_S"))
            {
                this.E_S = int.Parse(j["E_S"].ToString());
            }
            if (j.Keys.Contains("E_SM"))
            {
                this.E_SM = int.Parse(j["E_SM"].ToString());
            }

            // The callback runs only after every present key has been parsed, so it may read all
            // coefficients.
            _cb();
        }, true);
    }

    public void Composite(string type,string sub, Action<JsonData> _cb)
    {
        JsonData jup = new JsonData();
        jup["type"] = type;
        jup["sub"] = sub;

        // The raw server response goes to the caller unchanged; neither this method nor
        // Decomposite updates local state.
        SocketController.api("Composite.Composite", jup, (JsonData j) =>
        {
            _cb(j);
        }, true);
    }

    public void Decomposite(string sub, Action<JsonData> _cb)
    {
        JsonData jup = new JsonData();
        jup["sub"] = sub;

        SocketController.api("Composite.Decomposite", jup, (JsonData j) =>
        {
            _cb(j);
        }, true);
    }

    public void Destroy()
    {
        
    }
}
