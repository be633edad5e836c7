public enum QuestionWorkEnvironment
{
    OutsideBuilding,
    InsideBuilding,
    WorkRoomOrPlace
}
