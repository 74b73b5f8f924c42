/*
 * Keeps returned note controllers in one list so they can be reused by type. ReturnNoteToPool
 * ignores a controller that is already pooled. GetNoteFromPool removes and returns the first
 * pooled controller whose GOType matches, or null when none does, so no controller is handed out
 * twice from one return. Instance() creates the single pool the first time it is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolMgr : PoolMgrInterface
{
    private static PoolMgr m_Instance;

    List<NoteControllerBase> List_Subpool = new List<NoteControllerBase>();


    public static PoolMgr Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new PoolMgr();
        }

        return m_Instance;
    }

    //回收音符
    public void ReturnNoteToPool(NoteControllerBase note)
    {
        if (List_Subpool.Contains(note) == false)
        {
            List_Subpool.Add(note);
        }
    }

    //获得音符
    public NoteControllerBase GetNoteFromPool(int GoType)
    {
        for (int i = 0; i < List_Subpool.Count; i++)
        {
            if (List_Subpool[i].GOType == GoType)
            {
                NoteControllerBase note = List_Subpool[i];
                List_Subpool.Remove(note);
                return note;
            }
        }

        return null;
    }
}
