/*
 * Holds one artifact wish log record read from a LitJson object, copying each integer field only
 * when its key is present, so absent keys keep earlier values. BaseData looks up the matching
 * Base_artifact_wish in DataPort.artifact.ListBaseArtifactWish by aid on first read and caches it;
 * SetData drops that cache so the next read matches the new aid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class User_artifact_wish_log
{
    public User_artifact_wish_log() { }
    public User_artifact_wish_log(JsonData jdata){
        SetData(jdata);
    }
    /// <summary>
    /// Cache for BaseData; null means not looked up yet or reset by SetData.
    /// </summary>
    private Base_artifact_wish baseData =null;
    
    public int id{get;set;}
    public int uid{get;set;}
    public int aid{get;set;}
    public int endTime{get;set;}
    public int isGet { get; set; }
    public int vip { get; set; }
    /// <summary>
    /// 宝物Base数据
    /// </summary>
    public Base_artifact_wish BaseData{
        get{
            // List.Find returns null when no entry has this aid, so a miss is not cached and the
            // search repeats on every read.
            if(baseData==null){
                baseData=DataPort.artifact.ListBaseArtifactWish.Find(delegate (Base_artifact_wish d) {
                    return d.id==aid;
                });
            }
            return baseData;
        }
    }

    public void SetData(JsonData jdata){
        // Reset before reading fields, otherwise a changed aid would keep returning the old base
        // record.
        baseData=null;
        if ((jdata as IDictionary).Contains("id"))
        {
            id=(int)jdata["id"];
        }
        if ((jdata as IDictionary).Contains("uid"))
        {
            uid=(int)jdata["uid"];
        }
        if ((jdata as IDictionary).Contains("aid"))
        {
            aid=(int)jdata["aid"];
        }
        if ((jdata as IDictionary).Contains("endTime"))
        {
            endTime=(int)jdata["endTime"];
        }
        if ((jdata as IDictionary).Contains("isGet"))
        {
            isGet=(int)jdata["isGet"];
        }
        if ((jdata as IDictionary).Contains("vip"))
        {
            vip = (int)jdata["vip"];
        }
        
    }
     
}
