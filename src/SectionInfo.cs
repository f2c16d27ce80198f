/*
 * Holds the layout data for one road section. The constructor sets only the type and the length;
 * scale starts at one and the turn vectors start at zero.
 */
using UnityEngine;

public class SectionInfo 
{
    public SectionType m_type;
    public float m_length;
    public Vector3 m_localScale=Vector3.one;
    public float m_rotateY=0;//0,90,180,270
    public Vector3 m_leftTurnPos=Vector3.zero;
    public Vector3 m_rightTurnPos=Vector3.zero;
    public Vector3 m_turnPoint=Vector3.zero;
    public Vector3 m_turnMin=Vector3.zero;
    public Vector3 m_turnMax=Vector3.zero;

    public SectionInfo(SectionType type)
    {
        this.m_type = type;

        // The static is read once at construction, so a later change to it does not alter sections
        // that already exist.
        this.m_length = SectionFactory.NORMAL_SECTION_LENGTH;
    }

}
