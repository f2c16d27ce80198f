/*
 * Lazily created singleton that builds a new SectionInfo for a section type. The SectionInfo
 * constructor sets the default length of 15, and the checks here override it per type. Link and
 * slope sections are 3 long, and left turns are mirrored in x by a scale of -1. Turning sections
 * also get turn positions, a turn point and a min to max window along z. SECTION_NONE logs a
 * warning and returns null, and types with no branch keep the defaults.
 */
using UnityEngine;

public class SectionFactory 
{

    /// <summary>
    /// These are public statics read when a section is built, so changing them affects only
    /// sections made afterwards.
    /// </summary>
    public static float NORMAL_SECTION_LENGTH=15f;
    public static float NORMAL_DITCH_LENGTH=3f;


    private static  SectionFactory m_pInstance;


    public static SectionFactory GetSingleton()
    {
        if (m_pInstance == null)
        {
            m_pInstance = new SectionFactory();
        }
        return m_pInstance;
    }

    private SectionFactory()
    {
    }

    private void Init()
    {
    }

    public SectionInfo GetSectionInfo(SectionType type)
    {
        if (type == SectionType.SECTION_NONE)
        {
            Debug.LogWarning("wrong section type ID");
            return null;
        }
        // Each call returns a fresh object, so a caller may change it without affecting other
        // sections.
        SectionInfo info = new SectionInfo(type);
        //--------------------NORMAL--------------------
        if (type == SectionType.SECTION_NORMAL_LINK)
        {
            info.m_length = NORMAL_DITCH_LENGTH;
        }
        else if (type == SectionType.SECTION_NORMAL_LEFT_BROKEN)
        {
            // Only the scale changes; a negative x mirrors the section to the left.
            info.m_localScale = new Vector3(-1f, 1f, 1f);
        }
        else if (type == SectionType.SECTION_NORMAL_LEFT_TURNING)
        {
            info.m_leftTurnPos = new Vector3(-1.86f, 0, 13.16f);
            // The turn point z 13.2 lies inside the 11.8 to 14 window, which is 2.2 units long and
            // ends 1 unit before the end of a 15-long section.
            info.m_turnPoint = new Vector3(0, 0, 13.2f);
            info.m_turnMin = new Vector3(0, 0, 11.8f);
            info.m_turnMax = new Vector3(0, 0, 14);
            info.m_localScale = new Vector3(-1f, 1f, 1f);
        }
        else if (type == SectionType.SECTION_NORMAL_RIGHT_TURNING)
        {
            info.m_rightTurnPos = new Vector3(1.86f, 0, 13.16f);
            info.m_turnPoint = new Vector3(0, 0, 13.2f);
            info.m_turnMin = new Vector3(0, 0, 11.8f);
            info.m_turnMax = new Vector3(0, 0, 14);

        }
        else if (type == SectionType.SECTION_NORMAL_BOTH_TURNING)
        {
            // Both turn positions are set and the scale stays 1, so both-way sections are not
            // mirrored.
            info.m_leftTurnPos = new Vector3(-1.86f, 0, 13.16f);
            info.m_rightTurnPos = new Vector3(1.86f, 0, 13.16f);
            info.m_turnPoint = new Vector3(0, 0, 13.2f);
            info.m_turnMin = new Vector3(0, 0, 11.8f);
            info.m_turnMax = new Vector3(0, 0, 14);

        }
        //--------------------HIGH--------------------
        if (type == SectionType.SECTION_HIGH_LINK)
        {
            info.m_length = NORMAL_DITCH_LENGTH;
        }
        else if (type == SectionType.SECTION_HIGH_SLOPE)
        {
            info.m_length = NORMAL_DITCH_LENGTH;
        }
        else if (type == SectionType.SECTION_HIGH_LEFT_TURNING)
        {
            // High sections have a narrower window, 12.9 to 14, which is 1.1 long, and uneven side
            // offsets of -0.83 and 1.05. Their turn positions sit at z 14.2, past the end of the
            // window.
            info.m_leftTurnPos = new Vector3(-0.83f, 0, 14.2f);
            info.m_turnPoint = new Vector3(0, 0, 13.2f);
            info.m_turnMin = new Vector3(0, 0, 12.9f);
            info.m_turnMax = new Vector3(0, 0, 14f);
            info.m_localScale = new Vector3(-1, 1, 1);
        }
        else if (type == SectionType.SECTION_HIGH_RIGHT_TURNING)
        {
            info.m_rightTurnPos = new Vector3(1.05f, 0, 14.2f);
            info.m_turnPoint = new Vector3(0, 0, 13.2f);
            info.m_turnMin = new Vector3(0, 0, 12.9f);
            info.m_turnMax = new Vector3(0, 0, 14f);
        }

        else if (type == SectionType.SECTION_HIGH_BOTH_TURNING)
        {
            info.m_leftTurnPos = new Vector3(-0.83f, 0, 14.2f);
            info.m_rightTurnPos = new Vector3(1.05f, 0, 14.2f);
            info.m_turnPoint = new Vector3(0, 0, 13.2f);
            info.m_turnMin = new Vector3(0, 0, 12.9f);
            info.m_turnMax = new Vector3(0, 0, 14);


        }
        //--------------------LOW--------------------
        if (type == SectionType.SECTION_LOW_LINK)
        {
            info.m_length = NORMAL_DITCH_LENGTH;
        }
        else if (type == SectionType.SECTION_LOW_SLOPE)
        {
            info.m_length = NORMAL_DITCH_LENGTH;
        }
        else if (type == SectionType.SECTION_LOW_LEFT_TURNING)
        {
            // Low sections use the normal window with slightly wider side offsets of 1.875.
            info.m_leftTurnPos = new Vector3(-1.875f, 0, 13.16f);
            info.m_turnPoint = new Vector3(0, 0, 13.2f);
            info.m_turnMin = new Vector3(0, 0, 11.8f);
            info.m_turnMax = new Vector3(0, 0, 14);
            info.m_localScale = new Vector3(-1f, 1f, 1f);
        }
        else if (type == SectionType.SECTION_LOW_RIGHT_TURNING)
        {
            info.m_rightTurnPos = new Vector3(1.875f, 0, 13.16f);
            info.m_turnPoint = new Vector3(0, 0, 13.2f);
            info.m_turnMin = new Vector3(0, 0, 11.8f);
            info.m_turnMax = new Vector3(0, 0, 14);
        }
        else if (type == SectionType.SECTION_LOW_BOTH_TURNING)
        {
            info.m_leftTurnPos = new Vector3(-1.875f, 0, 13.16f);
            info.m_rightTurnPos = new Vector3(1.875f, 0, 13.16f);
            info.m_turnPoint = new Vector3(0, 0, 13.2f);
            info.m_turnMin = new Vector3(0, 0, 11.8f);
            info.m_turnMax = new Vector3(0, 0, 14);
        }
        // m_rotateY is never set here and stays 0.
        return info;
    }



}
