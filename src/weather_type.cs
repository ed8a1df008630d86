// The sky and light set that rig_camera.weather applies.
public enum weather_type { dawn, day, evening, night, cloudy_day, cloudy_night, cloudy_rain_day, cloudy_rain_night, cloudy_snow_day, cloudy_snow_night }
