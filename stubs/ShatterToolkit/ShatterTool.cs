// Stand-in for Shatter Toolkit (ShatterToolkit): ShatterTool, whose Split swaps its object for two plain copies; no mesh is cut.
using UnityEngine;

namespace ShatterToolkit
{
    public class ShatterTool : MonoBehaviour
    {
        // How far each piece moves off the cut, along the plane normal.
        private const float PieceOffset = 0.02f;

        // Reached through SendMessage("Split", planes), which also finds disabled components.
        public void Split(Plane[] planes)
        {
            if (!enabled)
            {
                return;
            }
            Vector3 normal = planes[0].normal;
            MakePiece(normal * PieceOffset);
            MakePiece(normal * -PieceOffset);
            Destroy(gameObject);
        }

        private void MakePiece(Vector3 offset)
        {
            Transform source = transform;
            GameObject piece = Instantiate(gameObject, source.parent);
            piece.name = gameObject.name + " piece";
            piece.transform.localPosition = source.localPosition;
            piece.transform.localRotation = source.localRotation;
            piece.transform.localScale = source.localScale;
            piece.transform.position += offset;
        }
    }
}
