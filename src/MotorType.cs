/// <summary>
/// Car motor kinds: MuscleCar is 0, and SportsCar through SuperCar take 1 to 4.
/// </summary>
public enum MotorType {
	MuscleCar = 0,
	SportsCar,
	SedanCar,
	PerformanceCar,
	SuperCar
}
