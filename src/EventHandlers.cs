using System;

public delegate void BoulderHitEventHandler(object sender, EventArgs eventArgs);
public delegate void DinosaurDeathStartedEventHandler(object sender, EventArgs eventArgs);
public delegate void DinosaurDeathEndedEventHandler(object sender, EventArgs eventArgs);
public delegate void GameScreenDismissedEventHandler(object sender, EventArgs eventArgs);
public delegate void AttackSelectedEventHandler(object sender, EventArgs eventArgs);
public delegate void BridgeModeEnteredEventHandler(object sender, EventArgs eventArgs);
public delegate void BridgeModeExitedEventHandler(object sender, EventArgs eventArgs);
public delegate void DinosaurKilledEventHandler(object sender, DinosaurKilledEventArgs eventArgs);
public delegate void BitPlayerEventHandler(object sender, PlayerBitEventArgs eventArgs);
public delegate void EvilCaveManKilledEventHandler(object sender, EvilCaveManKilledEventArgs eventArgs);
public delegate void HurtPlayerEventHandler(object sender, PlayerHurtEventArgs eventArgs);
public delegate void GameCompletedEventHandler(object sender, GameCompletedEventArgs eventArgs);
