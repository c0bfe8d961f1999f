#version 330 core
// Ordered dithering: each pixel's brightness is compared with its threshold in a 4x4 Bayer
// matrix and becomes black or white. The pattern moves with time, so the image animates.
in vec2 texCoord;

out vec4 outputColor;

uniform sampler2D texture0;
uniform float time;

const float bayer[16] = float[](0.0, 8.0, 2.0, 10.0, 12.0, 4.0, 14.0, 6.0,
                                3.0, 11.0, 1.0, 9.0, 15.0, 7.0, 13.0, 5.0);

void main()
{
    float brightness = dot(texture(texture0, texCoord).rgb, vec3(0.2126, 0.7152, 0.0722));
    ivec2 cell = (ivec2(gl_FragCoord.xy) + ivec2(int(time * 8.0), 0)) % 4;
    float threshold = (bayer[cell.y * 4 + cell.x] + 0.5) / 16.0;
    outputColor = vec4(vec3(step(threshold, brightness)), 1.0);
}
