namespace Protocol.Dto.CheckDto
{
    /// <summary>
    /// One move: the stone's colour (ChessPiecesType as int) and its board point.
    /// </summary>
    public class CheckDto
    {
        public int typeCheck;
        public float x;
        public float y;
        public float z;

        public CheckDto(int typeCheck, float x, float y, float z)
        {
            this.typeCheck = typeCheck;
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}
