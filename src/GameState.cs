public enum GameState
{
    gameStart,
    inMenu,
    taptoPlay,
    inPlay,
    inPause,
    waitForPlay,
    inPowerUp,
    gameFreeze,
    inGameOverHold,
    gameOver
}
