/*
 * Describes an obstacle slot by id, shape, depth and Y rotation. GetBlockID draws 0 or 1 from a
 * shuffle bag shared by every RoadBlock and uses the draw to pick one of two concrete blocks for
 * the slot's shape.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadBlock 
{
    public BlockID m_ID;
    public SectionShapeType m_Shape;
    public float m_Depth;
    public float m_YRotate;

    /// <summary>
    /// Shape defaults to WALL when the caller leaves it out.
    /// </summary>
    public RoadBlock(BlockID id, float depth, float rotate, SectionShapeType shape = SectionShapeType.WALL)
    {
        m_ID = id;
        m_Depth = depth;
        m_YRotate = rotate;
        m_Shape = shape;
    }

    public BlockID GetBlockID()
    {
        // Only the values 0 and 1 go into the bag, so each shape has exactly two possible blocks.
        List<int> randomNumber = new List<int> { 0, 1 };
        // The bag is asked for with the same key on every call; CreateShuffleBag keeps a bag that
        // exists, so the draws stay balanced.
        Common.Shuffle_INT.CreateShuffleBag("Random_Road_Block", randomNumber.ToArray());
        int shuffle = Common.Shuffle_INT.GetShuffle("Random_Road_Block");
        // For example, a draw of 1 on a LOW slot returns BLOCK_FallTree, and a draw of 0 returns
        // BLOCK_Skull.
        if (m_Shape == SectionShapeType.WALL)
        {
            if (shuffle == 1)
            {
                return BlockID.BLOCK_FireWall;
            }
            else
            {
                return BlockID.BLOCK_Tree;
            }
        }
        else if (m_Shape == SectionShapeType.LOW)
        {
            if (shuffle == 1)
            {
                return BlockID.BLOCK_FallTree;
            }
            else
            {
                return BlockID.BLOCK_Skull;
            }
        }
        else
        {
            if (shuffle == 1)
            {
                return BlockID.BLOCK_VINE;
            }
            else
            {
                return BlockID.BLOCK_CRYSTAL;
            }
        }
    }
}
