/*
 * Holds one prerequisite record: a skill ID with a list of required ID and level pairs, looked up
 * by ID through EL_IDMapValue.
 */
using System;

[Serializable]
public class SkillPrereq : EL_IDMapValue<int>
{
    [Serializable]
    public class Prereq
    {
        public int ID;
        public int Level;
    }

    public int ID;
    public Prereq[] Prereqs;


    public SkillPrereq()
    {
    }

    public int GetID()
    {
        return ID;
    }
}
